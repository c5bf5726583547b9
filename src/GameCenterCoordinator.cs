/*
 * Shared scene object that submits the player's highest score to a leaderboard and starts sign-in
 * through PlayGameServices. SharedCoordinator finds or loads a single instance through
 * SingletonUtility. From Awake until OnDestroy it listens to HighestScoreChanged on the main
 * statistics. On each change it submits the highest score for the selected mode, but only when a
 * player is signed in.
 */
using UnityEngine;

public class GameCenterCoordinator : MonoBehaviour
{
	public static string SharedCoordinatorName = "Game Center Coordinator";
	private static GameCenterCoordinator sharedCoordinator;

	public static GameCenterCoordinator SharedCoordinator
	{
		get
		{
			if (sharedCoordinator == null)
			{
				// Cached after the first successful lookup; while it is still null, every access
				// tries the lookup again.
				sharedCoordinator = SingletonUtility.LoadSingleton<GameCenterCoordinator>(SharedCoordinatorName);
			}

			return sharedCoordinator;
		}
	}

	[SerializeField]
	private string highScoreLeaderboardId;

	public string HighScoreLeaderboardId
	{
		get
		{
			return highScoreLeaderboardId;
		}
	}

	public void Awake()
	{
		BeginListeningToHighestScoreChangeEvents();
	}

	public void Start()
	{
	}

	private void BeginListeningToHighestScoreChangeEvents()
	{
		GameplayStatistics.MainStatistics.HighestScoreChanged += GameplayStatisticsHighestScoreChanged;
	}

	public void GameplayStatisticsHighestScoreChanged(GameplayStatistics statistics)
	{
		if (statistics == null)
		{
			return;
		}

		var highestScore = statistics.GetHighestScore(GameplayOptions.SharedOptions.SelectedModeIndex);

		// Nothing is submitted or queued while signed out; the score is only sent on a later
		// change.
		if (!PlayGameServices.isSignedIn())
		{
			return;
		}


		PlayGameServices.submitScore(HighScoreLeaderboardId, highestScore);
	}

	public void OnDestroy()
	{
		EndListeningToHighestScoreChangeEvents();
	}

	private void EndListeningToHighestScoreChangeEvents()
	{
		// Skips unsubscribing when the main statistics were never created.
		if (!GameplayStatistics.AreMainStatisticsCreated)
		{
			return;
		}

		GameplayStatistics.MainStatistics.HighestScoreChanged -= GameplayStatisticsHighestScoreChanged;
	}

	public void Authenticate()
	{
		PlayGameServices.enableDebugLog(true);
		PlayGameServices.init("YOUR_GOOGLE_CLIENT_ID", true, true, true);

		GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += authenticationFailedEvent;
		PlayGameServices.authenticate();
	}

	private void authenticationSucceededEvent(string param)
	{
		Debug.Log("[Android::GameCenterCoordinator]: authenticationSucceededEvent " + param);

		// Both handlers detach on either outcome, so calling Authenticate again does not add
		// duplicate subscriptions.
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
	}

	private void authenticationFailedEvent(string error)
	{
		Debug.Log("[Android::GameCenterCoordinator]: authenticationFailedEvent " + error);

		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
	}
}
