/*
 * Pauses the game while its object is active by setting the time scale to 0 on enable and back to
 * 1 on disable, and reports unpause, retry and main menu presses as events.
 */
using UnityEngine;
using System;

public class PauseMenuController : MonoBehaviour {

	public event Action<PauseMenuController> Unpaused;
	public event Action<PauseMenuController> CommitRetryAction;
	public event Action<PauseMenuController> CommitMainMenuAction;

	public void OnEnable()
	{
		Time.timeScale = 0f;
	}
	public void OnDisable()
	{
		Time.timeScale = 1.0f;
	}

	public void UnpauseGame()
	{
		NotifyEvent(Unpaused, this);
	}
	private void NotifyEvent<T>(Action<T> handler, T arg)
	{
		if(handler == null)
		{
			return;
		}

		handler(arg);
	}

	public void RetryButtonPressed()
	{
		NotifyEvent(CommitRetryAction, this);
	}

	public void MainMenuButtonPressed()
	{
		NotifyEvent(CommitMainMenuAction, this);
	}


}
