/*
 * Gives access to the camera's required MovementController and SmoothLookAt, looking each one up
 * again on every read.
 */
using UnityEngine;

[RequireComponent(typeof(MovementController))]
[RequireComponent(typeof(SmoothLookAt))]
public class CustomizationSceneCamera : MonoBehaviour 
{
	public MovementController MovementController
	{
		get { return GetComponent<MovementController>(); }
	}
	
	public SmoothLookAt SmoothLookAt
	{
		get { return GetComponent<SmoothLookAt>(); }
	}
}
