using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The required components make the GetComponent lookups in the properties below never return null.
/// </summary>
[RequireComponent(typeof(ComboCounter))]
[RequireComponent(typeof(ScoreController))]
[RequireComponent(typeof(PointChallengeController))]
public class GameplayController : MonoBehaviour {
	
	// The started notification name.
	public const string StartedNotificationName = "GameplayControllerStarted";
	
	// The scene name.
	[SerializeField]
	string sceneName;
	
	// The main menu scene name.
	[SerializeField]
	string mainMenuSceneName;
	
	string MainMenuSceneName {
		
		get { return mainMenuSceneName; }
		
	}
	
	// The gameplay mode.
	[SerializeField]
	GameplayMode gameplayMode;
	
	public GameplayMode GameplayMode {
		
		get { return gameplayMode; }
		
	}
	
	// The player.
	[SerializeField]
	PlayerController player;
	
	public PlayerController Player {
		
		get { return player; }
		
	}

	// The goalie.
	[SerializeField]
	GoalieController goalie;
	
	public GoalieController Goalie {
		
		get { return goalie; }
		
	}
	
	// Is the goalie active?
	public bool IsGoalieActive {
		
		get {
			
			return goalie != null && goalie.gameObject.activeInHierarchy;
			
		}
		
		set {
			
			if (goalie == null) {
				
				return;
				
			}
			
			goalie.gameObject.SetActive(value);
			// The player is assigned on every change, so the goalie targets the current player
			// even if it is enabled later.
			goalie.Player = Player;
			
		}
		
	}
	
	// The defender coordinators.
	[SerializeField]
	List<DefenderCoordinator> defenderCoordinators;
	
	public List<DefenderCoordinator> DefenderCoordinators {
		
		get { return defenderCoordinators; }
		
	}
	
	// Are the defenders active?
	bool areDefendersActive;
	
	public bool AreDefendersActive {
		
		get { return areDefendersActive; }
		
		set {
			
			areDefendersActive = value;
			
			// Throws if the list is unset; it must be assigned in the scene.
			foreach (var defenderCoordinator in DefenderCoordinators) {
				
				defenderCoordinator.Player = Player;
				defenderCoordinator.IsDefenderActive = areDefendersActive;
				
			}
			
		}
		
	}
	
	// Is any defender attacking?
	public bool AnyDefenderAttacking {
		
		get {
			
			foreach (var defenderCoordinator in DefenderCoordinators) {
				
				// Returns true on the first attacking defender, and false when the list is empty.
				if (defenderCoordinator.Defender.AttackEnabled) {
					
					return true;
					
				}
				
			}
			
			return false;
			
		}
		
	}
	
	// The gameplay camera.
	[SerializeField]
	Camera gameplayCamera;
	
	public Camera GameplayCamera {
		
		get { return gameplayCamera; }
		
	}
	
	// The intro duration.
	[SerializeField]
	float introDuration;
	
	public float IntroDuration {
		
		get { return introDuration; }
		
	}
	
	// The intro began event.
	public event Action<GameplayController> IntroBegan;
	
	// The intro ended event.
	public event Action<GameplayController> IntroEnded;
	
	// The outro began event.
	public event Action<GameplayController> OutroBegan;
	
	public ComboCounter ComboCounter {
		
		get { return GetComponent<ComboCounter>(); }
		
	}
	
	public PointChallengeController PointChallengeController {
		
		get { return GetComponent<PointChallengeController>(); }
		
	}
	
	public ScoreController ScoreController {
		
		get { return GetComponent<ScoreController>(); }
		
	}
	
	// Retrieves the current gameplay difficulty config.
	public GameplayDifficultyConfig DifficultyConfig {
		
		get {
			
			var gameplayConfig = GameplayConfig.SharedConfig;
			var gameplayOptions = GameplayOptions.SharedOptions;
			
			return gameplayOptions.GetSelectedDifficultyConfig(gameplayConfig);
			
		}
		
	}
	
	public virtual void Awake() {

		BeginListeningToGameModeEvents();
		BeginListeningToPlayerEvents();
		BeginListeningToComboCounterEvents();
		BeginListeningToEnvironmentNotifications();
		
	}
	
	public virtual void Start() {
		
		// Gameplay starts only after IntroDuration seconds, when Invoke calls EndIntro.
		BeginIntroTimer();
		
		NotificationCenter.DefaultCenter.PublishNotification(new Notification(this,
			StartedNotificationName
		));
		
	}

	public virtual void OnDestroy() {
		
		EndListeningToPlayerEvents();
		EndListeningToGameModeEvents();
		EndListeningToComboCounterEvents();
		EndListeningToEnvironmentNotifications();

	}
	
	// Restart the stage.
	public void Restart() {
		
		Application.LoadLevel(sceneName);
		
	}

	// Load the main menu.
	public void LoadMainMenu() {
		
		// Tells the main menu to show an interstitial on its next load.
		PlayerPrefs.SetInt("DISPLAY_INTERSTITIAL", 1);
		
		Application.LoadLevel(MainMenuSceneName);
		
	}
	
	// Begin the intro timer.
	void BeginIntroTimer() {
		
		// Setup the timer.
		CancelInvoke("EndIntro");
		Invoke("EndIntro", IntroDuration);
		
		// Notify the intro began event.
		EventUtilities.Notify(IntroBegan, this);

	}
	
	public void EndIntro() {
		
		EventUtilities.Notify(IntroEnded, this);
		
		// The intro ended event goes out before gameplay begins, so listeners see the intro close
		// first.
		this.GameplayMode.BeginGameplay(this);

	}
	
	// Gameplay mode.
	
	void BeginListeningToGameModeEvents() {
		
		// Can't modify the settings of a nonexistent game mode.
		if (this.GameplayMode == null) {
			
			return;
			
		}
		
		this.GameplayMode.GameplayCompletionCommitted += GameplayModeCompletionCommitted;
		
	}
	
	public void GameplayModeCompletionCommitted(GameplayMode mode, bool successful) {
		
		// Only successful completions count as matches played.
		if (successful) {

			// Update statistics.
			GameplayStatistics.MainStatistics.NumberOfMatchesPlayed++;

		}
		
		// Hide the goalie.
		IsGoalieActive = false;
		
		// Hide the defenders.
		AreDefendersActive = false;

		// Tear down the gameplay mode.
		this.GameplayMode.EndGameplay();
		
		// Notify the begin event.
		EventUtilities.Notify(OutroBegan, this);

	}
	
	void EndListeningToGameModeEvents() {
		
		// Can't modify the settings of a nonexistent game mode.
		if (this.GameplayMode == null) {
			
			return;
			
		}
		
		this.GameplayMode.GameplayCompletionCommitted -= GameplayModeCompletionCommitted;
		
	}
	
	// Player.
	
	void BeginListeningToPlayerEvents() {
		
		// Can't modify the settings of a nonexistent player.
		if (Player == null) {
			
			return;
			
		}
		
		Player.PerformedThrow += PlayerPerformedThrow;
		Player.ReadyForNextThrow += PlayerReadyForNextThrow;
		
	}
	
	// Increments the throws made by the player.
	public virtual void PlayerPerformedThrow(object sender, PlayerEventArgs args) {
		
		ScoreController.AddThrow();

	}
	
	public virtual void PlayerReadyForNextThrow(object sender, PlayerEventArgs args) {

		// Setup the trail color.
		SetupBallTrail();

	}
	
	void SetupBallTrail() {
		
		// Obtain the player ball.
		var ball = Player.BallController;
		
		// Setup the trail color.
		ball.TrailColorIndex = Mathf.RoundToInt(ComboCounter.Multiplier);
		
	}
	
	void EndListeningToPlayerEvents() {
		
		// Can't modify the settings of a nonexistent player.
		if (Player == null) {
			
			return;
			
		}
		
		Player.PerformedThrow -= PlayerPerformedThrow;
		Player.ReadyForNextThrow -= PlayerReadyForNextThrow;

	}
	
	// Combo counter.
	
	// Begins listening to combo counter events.
	void BeginListeningToComboCounterEvents() {
		
		// Can't modify the settings of a nonexistent combo counter.
		if (ComboCounter == null) {
			
			return;
			
		}
		
		ComboCounter.HitAdded += ComboCounterHitAdded;
		ComboCounter.SequenceEnded += ComboCounterSequenceEnded;

	}
	
	public void ComboCounterHitAdded(object sender, ComboCounterEventArgs args) {
		
	}
	
	// Update ball trail when the combo counter restarts.
	public void ComboCounterSequenceEnded(object sender, ComboCounterEventArgs args) {
		
		// Setup the trail color.
		SetupBallTrail();
		
	}
	
	void EndListeningToComboCounterEvents() {
		
		// Can't modify the settings of a nonexistent combo counter.
		if (ComboCounter == null) {
			
			return;
			
		}
		
		ComboCounter.HitAdded -= ComboCounterHitAdded;
		ComboCounter.SequenceEnded -= ComboCounterSequenceEnded;
		
	}
	
	// Environment.
	
	void BeginListeningToEnvironmentNotifications() {
		
		// Handle the environment point of view changed notification.
		NotificationCenter.DefaultCenter.AddSubscriber(this,
			"EnvironmentPointOfViewGroupStarted",
			"EnvironmentPointOfViewGroupCreated"
		);
		
	}
	
	/// <summary>
	/// Moves this controller to a random point of view when the group publishes its notification.
	/// </summary>
	public void EnvironmentPointOfViewGroupCreated(Notification notification) {
		
		// Obtain the point of view group.
		var pointOfViewGroup = notification.Publisher as EnvironmentPointOfViewGroup;
		
		// Can't notify on a nonexistent group.
		if (pointOfViewGroup == null) {
			
			return;
			
		}
		
		// Pick a random point of view.
		var randomPointOfView = pointOfViewGroup.RandomPointOfView;
		
		// Can't notify on a nonexistent point of view.
		if (randomPointOfView == null) {

			return;

		}

		// Update the transform.
		transform.position = randomPointOfView.transform.position;
		transform.rotation = randomPointOfView.transform.rotation;
		
	}
	
	void EndListeningToEnvironmentNotifications() {
		
		// Controller singletons are destroyed when the application quits.
		// Prevent new singletons from being created.
		if (!NotificationCenter.DefaultCenterCreated) {
			
			return;
			
		}
		
		// Stop handling the environment established notification.
		NotificationCenter.DefaultCenter.RemoveSubscriber(this,
			"EnvironmentPointOfViewGroupStarted",
			"EnvironmentPointOfViewGroupCreated"
		);
		
	}

}
