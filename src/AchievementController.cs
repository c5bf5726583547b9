/*
 * Tracks one achievement's progress as a value clamped to 0–1 and raises ProgressUpdated and
 * Completed while IsRunning is true. Awake subscribes to a "GameplayControllerStarted"
 * notification. Each such notification hooks the publishing controller's mode start and end
 * events. A start captures the mode and calls BeginListeningToGameplayEvents, and an end calls
 * EndListeningToGameplayEvents and unhooks. Subclasses override these hooks to set Progress from
 * their own statistics, and they may replace IsRunning.
 */
using UnityEngine;

[RequireComponent(typeof(AchievementConfig))]
public class AchievementController : MonoBehaviour
{
	#region Progress
	public const float CompletedProgress = 1.0f;
	
	private float progress;
	public event System.Action<AchievementController> ProgressUpdated;
	public event System.Action<AchievementController> Completed;
	
	public float Progress
	{
		get { return progress; }
		set
		{
			// Completion is read before the assignment so Completed fires only on the transition.
			// For example, going from 0.8 to 1.3 clamps to 1 and fires once, and setting 1 again
			// fires nothing.
			bool wasCompleted = IsCompleted;
			progress = Mathf.Clamp01(value);
			
			// While not running, the value still changes but raises no events, which lets
			// subclasses seed progress in Awake silently.
			if (IsRunning)
				this.NotifyEvent<AchievementController>(ProgressUpdated, this);
			
			if (IsCompleted && !wasCompleted && IsRunning)
				this.NotifyEvent<AchievementController>(Completed, this);
		}
	}
	#endregion
	
	#region Convenience
	public bool IsCompleted
	{
		get { return Progress >= CompletedProgress; }
	}
	
	public AchievementConfig Config
	{
		get { return GetComponent<AchievementConfig>(); }
	}
	#endregion
	
	#region Gameplay
	private GameplayMode gameplayMode;

	public GameplayMode GameplayMode
	{
		get { return gameplayMode; }
	}
	
	public bool IsGameplayModeRunning
	{
		get { return GameplayMode != null; }
	}
	#endregion

	#region Sub Classes
	public virtual bool IsRunning
	{
		get { return IsGameplayModeRunning; }
	}
	#endregion
	
	#region Unity Messages
	public virtual void Awake()
	{
		NotificationCenter.DefaultCenter.AddSubscriber(this, "GameplayControllerStarted", "GameplayControllerStarted");
	}
	
	public virtual void OnDestroy()
	{
		if (NotificationCenter.DefaultCenterCreated)
			NotificationCenter.DefaultCenter.RemoveSubscriber(this, "GameplayControllerStarted", "GameplayControllerStarted");
	}
	#endregion
	
	#region Event Processing
	public void GameplayControllerStarted(Notification notification)
	{
		// An achievement that is already completed never hooks a new mode.
		if (IsCompleted || notification == null)
			return;
		
		GameplayController controller = notification.Publisher as GameplayController;
		if (controller == null)
			return;
		
		controller.GameplayMode.GameplayStarted += GameplayModeStarted;
		controller.GameplayMode.GameplayEnded += GameplayModeEnded;
	}

	public void GameplayModeStarted(GameplayMode obj)
	{
		// Only the first started mode is captured, and later starts are ignored until it ends.
		if (IsGameplayModeRunning)
			return;
		
		gameplayMode = obj;
		BeginListeningToGameplayEvents();
	}
	
	public virtual void BeginListeningToGameplayEvents()
	{
	}

	public void GameplayModeEnded(GameplayMode obj)
	{
		if (!IsGameplayModeRunning)
			return;
		
		EndListeningToGameplayEvents();
		// Unhooks from the held mode before clearing it, so the same handlers are not attached
		// twice on the next start.
		gameplayMode.GameplayStarted -= GameplayModeStarted;
		gameplayMode.GameplayEnded -= GameplayModeEnded;
		gameplayMode = null;
	}
	
	public virtual void EndListeningToGameplayEvents()
	{
	}
	#endregion
	
	private void NotifyEvent<ArgType>(System.Action<ArgType> action, ArgType arg)
	{
		if (action != null)
			action(arg);
	}
}
