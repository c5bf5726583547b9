/*
 * Forwards the retry and main menu button presses on the game over screen as events, and exposes
 * the title, labels and ad texture for a coordinator to fill in.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * Displays score and end game buttons
 */
public class GameOverUIController : MonoBehaviour
{
	#region events
	public event System.Action<GameOverUIController> CommitRetryAction;
	public event System.Action<GameOverUIController> CommitReturnToMainMenuAction;
	#endregion

	#region variables
	[SerializeField]
	private UILabel modeTitleLabel;
	
	/// <summary>
	/// The coordinator writes a caption to element 0 and a value to element 1.
	/// </summary>
	[SerializeField]
	private List<UILabel> labels;
	
	[SerializeField]
	private UITexture adTexture;
	
	[SerializeField]
	private GameObject newHighscoreRoot;
	#endregion
	
	#region properties
	public UILabel ModeTitleLabel
	{
		get { return modeTitleLabel; }
	}

	public List<UILabel> Labels
	{
		get { return labels; }
	}
	
	public UITexture AdTexture
	{
		get { return adTexture; }
	}
	#endregion
	
	#region methods
	#region callbacks
	public void RetryButtonPressed()
	{
		NotifyEvent(CommitRetryAction, this);
	}
	
	private void NotifyEvent<ArgType>(System.Action<ArgType> action, ArgType arg)
	{
		if (action != null)
		{
			action(arg);
		}
	}
	
	public void MainMenuButtonPressed()
	{
		NotifyEvent(CommitReturnToMainMenuAction, this);
	}
	#endregion

	#region interface
	public void NewHighscoreEnabled(bool enabled)
	{
		// Shows or hides the new highscore marker; the root must be assigned.
		newHighscoreRoot.SetActive(enabled);
	}
	#endregion
	#endregion
}
