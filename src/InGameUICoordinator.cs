/*
 * Links an in-game UI controller and the platform back key or focus loss to the pause menu and a
 * back-key hook. Subscribing to the controller's Paused event opens the pause menu when it is not
 * already open. The Begin and End methods add and remove the same handlers and should be called in
 * pairs. A back-key press from NativeToolkitManager and losing focus both reach
 * HandleKeyBackEvent, which does nothing here and is meant for subclasses.
 */
using UnityEngine;

public class InGameUICoordinator : MonoBehaviour {

    // Members
    [SerializeField]
    private PauseMenuController pauseMenuController;

    public PauseMenuController PauseMenuController
    {
        get
        {
            return pauseMenuController;
        }
    }

    public void BeginListeningToUIEvents(InGameUIController controller)
    {
        if (controller == null)
        {
            return;
        }

        controller.Paused += UIControllerPaused;
    }

    public virtual void UIControllerPaused(InGameUIController controller)
    {
        // An already active menu is left alone, so repeated pauses do not re-open it.
        if (PauseMenuController == null || PauseMenuController.gameObject.activeInHierarchy)
        {
            return;
        }

        PauseMenuController.gameObject.SetActive(true);
    }
    
    public void EndListeningToUIEvents(InGameUIController controller)
    {
        if (controller == null)
        {
            return;
        }
        
        controller.Paused -= UIControllerPaused;
    }

    public void BeginListeningToLifecycleEvents(InGameUIController controller)
    {
        // Without a shared manager there is no back-key subscription; the End method checks the
        // same condition.
        if (NativeToolkitManager.SharedManager != null)
        {
            NativeToolkitManager.SharedManager.KeyBackPressed += KeyBackPressedEvent;
        }
    }

    public void EndListeningToLifecycleEvents(InGameUIController controller)
    {
        if (NativeToolkitManager.SharedManager != null)
        {
            NativeToolkitManager.SharedManager.KeyBackPressed -= KeyBackPressedEvent;
        }
    }
    
    private void OnApplicationFocus(bool focusStatus)
    {
        // Losing focus is handled like a back press; regaining focus does nothing.
        if (!focusStatus)
        {
            HandleKeyBackEvent();
        }
    }
    
    private void KeyBackPressedEvent()
    {
        HandleKeyBackEvent();
    }
    
    protected virtual void HandleKeyBackEvent()
    {
    }
}
