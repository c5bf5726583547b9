/*
 * Moves the customization scene's camera whenever the menu coordinator changes category. Each
 * category's config is found by name. The camera's MovementController is redirected to the
 * config's position, and its SmoothLookAt to the config's target and offset. Subscriptions are
 * made in Awake and removed in OnDestroy. Start runs the handler once so the camera heads to the
 * initial category without waiting for a change.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CustomizationSceneController : MonoBehaviour 
{
	[SerializeField] private CustomizationMenuUICoordinator menuCoordinator;
	[SerializeField] private GameObject playerGameObject;
	[SerializeField] private CustomizationSceneCamera customizationCamera;
	[SerializeField] private List<CustomizationSceneCameraConfig> cameraConfigs;
	
	public CustomizationMenuUICoordinator MenuCoordinator
	{
		get { return menuCoordinator; }
	}
	public GameObject PlayerGameObject
	{
		get { return playerGameObject; }
	}
	public CustomizationSceneCamera CustomizationCamera
	{
		get { return customizationCamera; }
	}
	public List<CustomizationSceneCameraConfig> CameraConfigs
	{
		get { return cameraConfigs; }
	}
	
	public void Awake()
	{
		BeginListeningToMenuCoordinatorEvents();
		BeginListeningToCameraMovementEvents();
	}

	public void OnDestroy()
	{
		EndListeningToMenuCoordinatorEvents();
		EndListeningToCameraMovementEvents();
	}
	
	public void Start()
	{
		MenuCoordinatorCurrentCategoryChanged(MenuCoordinator);
	}
	
	private void BeginListeningToMenuCoordinatorEvents()
	{
		if (MenuCoordinator == null)
		{
			return;
		}
		
		MenuCoordinator.CurrentCategoryChanged += MenuCoordinatorCurrentCategoryChanged;
	}
	
	public void MenuCoordinatorCurrentCategoryChanged(CustomizationMenuUICoordinator obj)
	{
		// A category with no config leaves the camera where it is.
		CustomizationSceneCameraConfig config = GetCameraConfig(obj.CurrentCategory);
		if (config == null)
		{
			return;
		}
		
		MovementController movementController = CustomizationCamera.MovementController;
		movementController.ToTransform = config.CameraPositionTransform;
		// Cancels before beginning so that a move still running toward a previous category stops
		// before the new move starts.
		movementController.CancelMoving();
		movementController.BeginMoving();

		SmoothLookAt lookAt = CustomizationCamera.SmoothLookAt;
		lookAt.Target = config.CameraLookAtTransform;
		lookAt.LookAtOffset = config.CameraLookAtOffset;
	}
	
	/// <summary>
	/// Returns the first config whose CategoryName equals the category's, or null when none does.
	/// </summary>
	private CustomizationSceneCameraConfig GetCameraConfig(CustomizationCategory category)
	{
		foreach (CustomizationSceneCameraConfig config in CameraConfigs)
		{
			if (config.CategoryName.Equals(category.CategoryName))
			{
				return config;
			}
		}
		return null;
	}
	
	private void EndListeningToMenuCoordinatorEvents()
	{
		if (MenuCoordinator == null)
		{
			return;
		}
		
		MenuCoordinator.CurrentCategoryChanged -= MenuCoordinatorCurrentCategoryChanged;
	}
	
	private void BeginListeningToCameraMovementEvents()
	{
		if (CustomizationCamera == null)
		{
			return;
		}
		
		CustomizationCamera.MovementController.MovementEnded += CustomizationCameraMovementEnded;
	}
	
	public void CustomizationCameraMovementEnded (MovementController obj)
	{
	}

	private void EndListeningToCameraMovementEvents()
	{
		if (CustomizationCamera == null)
		{
			return;
		}
		
		CustomizationCamera.MovementController.MovementEnded -= CustomizationCameraMovementEnded;
	}
}
