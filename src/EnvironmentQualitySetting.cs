/*
 * Pairs a quality level with the scene-name suffix and the Unity quality settings index that
 * EnvironmentCoordinator applies when that level is current.
 */
using System;
using UnityEngine;

[Serializable]
public class EnvironmentQualitySetting 
{
	[SerializeField] private EnvironmentQualityController.Level level;
	[SerializeField] private string sceneSuffix;
	[SerializeField] private int qualitySettingsIndex;
	
	public EnvironmentQualityController.Level Level 
	{
		get { return level; }
		set { level = value; }
	}
	public string SceneSuffix
	{
		get { return sceneSuffix; }
		set { sceneSuffix = value; }
	}
	public int QualitySettingsIndex
	{
		get { return qualitySettingsIndex; }
	}
}
