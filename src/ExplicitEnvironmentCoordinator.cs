/*
 * Uses a scene base name set in the inspector instead of the one from the difficulty config.
 */
using UnityEngine;

public class ExplicitEnvironmentCoordinator : EnvironmentCoordinator 
{
	[SerializeField] private string sceneBaseName;
	
	public override string SceneBaseName
	{
		get { return sceneBaseName; }
	}
}
