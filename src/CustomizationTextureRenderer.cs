/*
 * Renders a child camera on demand rather than every frame, redrawing after each MaterialsApplied
 * event. The child objects are active only while that render runs.
 */
using UnityEngine;

public class CustomizationTextureRenderer : MonoBehaviour 
{
	private Camera textureCamera;

	public Camera TextureCamera
	{
		get 
		{
			if (textureCamera == null)
			{
				textureCamera = GetComponentInChildren<Camera>();
			}
			
			return textureCamera;
		}
	}
	
	public bool NeedsRefresh
	{
		get;
		set;
	}

	public void Awake()
	{
		BeginListeningToCustomizationEvents();
	}
	
	private void BeginListeningToCustomizationEvents()
	{
		// Reading SharedController creates the controller if it does not exist yet.
		CustomizationController.SharedController.MaterialsApplied += CustomizationControllerMaterialsApplied;
	}
	
	public void CustomizationControllerMaterialsApplied (CustomizationEventArgs args)
	{
		NeedsRefresh = true;
	}

	public void OnDestroy()
	{
		EndListeningToCustomizationEvents();
	}
	
	private void EndListeningToCustomizationEvents()
	{
		// Skips unsubscribing when no controller exists, so teardown does not create one.
		if (!CustomizationController.IsSharedControllerCreated)
		{
			return;
		}
		
		CustomizationController.SharedController.MaterialsApplied -= this.CustomizationControllerMaterialsApplied;
	}
	
	public void Update()
	{
		RefreshIfNeeded();
	}
	
	private void RefreshIfNeeded()
	{
		// Also renders when the camera's target texture is missing or not created, so a lost
		// render texture is redrawn even without a new event.
		if (!NeedsRefresh && 
		    TextureCamera.targetTexture != null && 
		    TextureCamera.targetTexture.IsCreated())
		{
			return;
		}
		
		NeedsRefresh = false;
		SetChildGameObjectsActive(true);
		TextureCamera.Render();
		SetChildGameObjectsActive(false);
	}
	
	private void SetChildGameObjectsActive(bool active)
	{
		foreach (Transform t in transform)
		{
			t.gameObject.SetActive(active);
		}
	}
}
