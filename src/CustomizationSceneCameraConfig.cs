/*
 * Inspector data for one category's camera shot: where the camera moves to, what it looks at, and
 * an offset added to that look target. It is matched to a category by CategoryName.
 */
using System;
using UnityEngine;

[Serializable]
public class CustomizationSceneCameraConfig
{
	[SerializeField] private string categoryName;
	[SerializeField] private Transform cameraPositionTransform;
	[SerializeField] private Transform cameraLookAtTransform;
	[SerializeField] private Vector3 cameraLookAtOffset;
	
	public string CategoryName
	{
		get { return categoryName; }
	}
	public Transform CameraPositionTransform
	{
		get { return cameraPositionTransform; }
	}
	public Transform CameraLookAtTransform
	{
		get { return cameraLookAtTransform; }
	}
	public Vector3 CameraLookAtOffset
	{
		get { return cameraLookAtOffset; }
	}
}
