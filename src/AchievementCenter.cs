/*
 * Gathers the achievement controllers listed under this object and re-raises their progress and
 * completion events as its own, so listeners subscribe to one place. A shared instance is loaded
 * from a named prefab the first time DefaultCenter is read. Subscription runs once in Awake, over
 * the components listed at that moment.
 */
using UnityEngine;

public class AchievementCenter : MonoBehaviour
{
	public const string DefaultCenterPrefabName = "Lite Achievement Center";
	
	#region Default Center
	
	public static AchievementCenter defaultCenter;
	
	public event System.Action<AchievementController> AchievementProgressUpdated;
	public event System.Action<AchievementController> AchievementCompleted;
	
	public static AchievementCenter DefaultCenter
	{
		get
		{
			LoadDefaultCenter();
			return defaultCenter;
		}
	}
	
	public static void LoadDefaultCenter()
	{
		// The prefab is loaded only while no instance is held, so repeated reads of DefaultCenter
		// reuse the same center.
		if (!DefaultCenterCreated)
			defaultCenter = SingletonUtility.LoadSingleton<AchievementCenter>(DefaultCenterPrefabName);		
	}
	
	public static bool DefaultCenterCreated
	{
		get { return defaultCenter != null; }
	}
	
	#endregion
	
	private ChildComponentList<AchievementController> achievements;
	
	public ChildComponentList<AchievementController> Achievements
	{
		get
		{
			// Built on first use, so the read in Awake creates it before subscribing.
			if (achievements == null)
				achievements = new ChildComponentList<AchievementController>(gameObject, true);
			
			return achievements;
		}
	}
	
	#region Unity Messages
	public void Awake()
	{
		BeginListeningToAchievementEvents(Achievements);
	}
	#endregion
	
	#region Event Processing
	private void BeginListeningToAchievementEvents(ChildComponentList<AchievementController> achievements)
	{
		foreach (AchievementController achievement in achievements.Components)
		{
			achievement.ProgressUpdated += HandleAchievementProgressUpdated;
			achievement.Completed += HandleAchievementCompleted;
		}
	}
	
	public void HandleAchievementProgressUpdated (AchievementController obj)
	{
		// Passes the same controller instance through, so subscribers can read its Progress and
		// Config.
		EventUtilities.Notify<AchievementController>(AchievementProgressUpdated, obj);
	}
	
	public void HandleAchievementCompleted (AchievementController obj)
	{
		EventUtilities.Notify<AchievementController>(AchievementCompleted, obj);
	}
	#endregion
}
