/*
 * Listens to the loading UI controller, and when its ad banner is pressed, asks the shared ad
 * controller to open its default URL. The listener is attached in Awake and removed in OnDestroy.
 */
using UnityEngine;

/* COORDINATOR for the loading ui
 */
public class LoadingUICoordinator : MonoBehaviour
{
	[SerializeField]
	private LoadingUIController uiController;
	#region properties
	public LoadingUIController UIController
	{
		get { return uiController; }
	}
	#endregion
	
	#region methods
	public void Awake()
	{
		BeginListeningToUIEvents();
	}
	
	public void OnDestroy()
	{
		EndListeningToUIEvents();
	}

	private void BeginListeningToUIEvents()
	{
		if (UIController == null)
		{
			return;
		}
		
		UIController.CommitAdBannerVisiting += UIControllerCommitAdBannerVisiting;
	}

	public void UIControllerCommitAdBannerVisiting(LoadingUIController obj)
	{
		AdController.SharedController.VisitDefaultUrl();
	}
	
	private void EndListeningToUIEvents()
	{
		if (UIController == null)
		{
			return;
		}
		
		UIController.CommitAdBannerVisiting -= UIControllerCommitAdBannerVisiting;
	}
	#endregion
}
