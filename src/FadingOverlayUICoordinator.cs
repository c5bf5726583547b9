/*
 * Starts the overlay's fade in each time the environment coordinator reports that a scene has
 * finished loading. The handler is attached in Awake and removed in OnDestroy. Both steps, and the
 * handler itself, do nothing when the object they refer to is missing.
 */
using UnityEngine;

/* manages the transitions into and out of scenes
 * 
 */
public class FadingOverlayUICoordinator : MonoBehaviour
{
	// Private Variables
	#region variables
	[SerializeField]
	private FadingOverlayUIController fadingOverlayUIController;
	[SerializeField]
	private EnvironmentCoordinator environmentCoordinator;
	#endregion
	
	// Public Propertes
	#region properties
	public FadingOverlayUIController FadingOverlayUIController
	{
		get { return fadingOverlayUIController; }
	}
	
	public EnvironmentCoordinator EnvironmentCoordinator
	{
		get { return environmentCoordinator; }
	}
	#endregion
	
	// Private Callbacks
	#region callbacks

	#region monobehaviour-callbacks
	public void Awake()
	{
		BeginListeningToEnvironmentEvents();
	}
	#endregion
	
	#region environment-events
	private void BeginListeningToEnvironmentEvents()
	{
		if (EnvironmentCoordinator == null)
		{
			return;
		}

		EnvironmentCoordinator.FinishedLoadingScene += EnvironmentCoordinatorFinishedLoadingScene;
	}

	public void EnvironmentCoordinatorFinishedLoadingScene(EnvironmentCoordinator obj)
	{
		if (FadingOverlayUIController == null)
		{
			return;
		}
		
		FadingOverlayUIController.FadeIn();
	}
	
	public void OnDestroy()
	{
		EndListeningToEnvironmentEvents();
	}
	
	private void EndListeningToEnvironmentEvents()
	{
		if (EnvironmentCoordinator == null)
		{
			return;
		}

		EnvironmentCoordinator.FinishedLoadingScene -= EnvironmentCoordinatorFinishedLoadingScene;
	}
	#endregion
	#endregion
}
