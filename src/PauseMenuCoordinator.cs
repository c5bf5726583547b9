/*
 * Connects the pause menu to the gameplay controller: it hides the menu on Start, hides it again
 * on unpause, and forwards retry and main menu presses to Restart and LoadMainMenu. Because
 * disabling the menu resets the time scale, hiding it is also what resumes play.
 */
using UnityEngine;

public class PauseMenuCoordinator : MonoBehaviour {

	[SerializeField]
	private PauseMenuController pauseMenuController;
	[SerializeField]
	private GameplayController gameplayController;

	public PauseMenuController PauseMenuController
	{
		get
		{
			return pauseMenuController;
		}
	}
	public GameplayController GameplayController
	{
		get
		{
			return gameplayController;
		}
	}

	public void Awake()
	{
		BeginListeningToUIControllerEvents();
	}
	public void Start()
	{
		// Uses Unity's object truth test, which is false for an unassigned or destroyed
		// controller.
		if(PauseMenuController)
		{
			PauseMenuController.gameObject.SetActive(false);
		}
	}
	public void OnDestroy()
	{
		EndListeningToUIControllerEvents();
	}

	private void BeginListeningToUIControllerEvents()
	{
		if(PauseMenuController == null) { return; }

		PauseMenuController.Unpaused += PauseMenuControllerUnpaused;
		PauseMenuController.CommitRetryAction += PauseMenuControllerCommitRetryAction;
		PauseMenuController.CommitMainMenuAction += PauseMenuControllerCommitMainMenuAction;
	}
	
	public void PauseMenuControllerUnpaused(PauseMenuController obj)
	{
		// Deactivating the menu triggers its OnDisable, which sets the time scale back to 1.
		obj.gameObject.SetActive(false);
	}
	
	public void PauseMenuControllerCommitRetryAction(PauseMenuController obj)
	{
		GameplayController.Restart();
	}
	
	public void PauseMenuControllerCommitMainMenuAction(PauseMenuController obj)
	{
		GameplayController.LoadMainMenu();
	}

	private void EndListeningToUIControllerEvents()
	{
		if(PauseMenuController == null) { return; }

		PauseMenuController.Unpaused -= PauseMenuControllerUnpaused;
		PauseMenuController.CommitRetryAction -= PauseMenuControllerCommitRetryAction;
		PauseMenuController.CommitMainMenuAction -= PauseMenuControllerCommitMainMenuAction;
	}
}
