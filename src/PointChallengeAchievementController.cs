/*
 * Progress is the count of medals earned in the configured category divided by the number
 * required. The base setter clamps this value. It is computed in Awake and recomputed each time
 * the medal count changes while a gameplay mode is running. Listening attaches to a stored
 * statistics reference and detaches from that same reference.
 */
using UnityEngine;

public class PointChallengeAchievementController : AchievementController
{
	#region Inspector
	[SerializeField]
	private GameplayPointChallengeConfig.MedalCategory medal;
	
	[SerializeField]
	private int numberOfMedalsRequired;
	#endregion
	
	#region Convenience
	public GameplayPointChallengeConfig.MedalCategory Medal
	{
		get { return medal; }
	}
	
	public int NumberOfMedalsRequired
	{
		get { return numberOfMedalsRequired; }
	}
	#endregion
	
	#region Gameplay
	private GameplayStatistics statistics;
	#endregion
	
	#region Unity Messages
	public override void Awake ()
	{
		base.Awake ();
		Progress = ComputeProgress();
	}
	#endregion
	
	#region Event Processing
	public override void BeginListeningToGameplayEvents()
	{
		base.BeginListeningToGameplayEvents();
		// Stored so that EndListeningToPointChallengeEvents detaches from the exact object it
		// attached to.
		statistics = GameplayStatistics.MainStatistics;
		BeginListeningToPointChallengeEvents();
	}
	
	private void BeginListeningToPointChallengeEvents()
	{
		if (statistics == null)
			return;
		
		statistics.NumberOfMedalsEarnedChanged += GameplayStatisticsNumberOfMedalsChanged;
	}

	public void GameplayStatisticsNumberOfMedalsChanged(GameplayStatistics obj)
	{
		Progress = ComputeProgress();
	}
	#endregion
	
	#region Computing Progress
	private float ComputeProgress()
	{
		// Reads MainStatistics rather than the stored field, so the computation also works in
		// Awake before any mode starts.
		int numberOfMedals = GameplayStatistics.MainStatistics.GetNumberOfMedalsEarned(Medal);
		// For example, 2 medals earned of 3 required gives about 0.67.
		return (float)numberOfMedals / (float)NumberOfMedalsRequired;
	}
	#endregion

	#region Event Processing	
	public override void EndListeningToGameplayEvents()
	{
		EndListeningToPointChallengeEvents();
		// Cleared after detaching, so a repeated end call does nothing.
		statistics = null;
		base.EndListeningToGameplayEvents();
	}
	
	private void EndListeningToPointChallengeEvents()
	{
		if (statistics == null)
			return;
		
		statistics.NumberOfMedalsEarnedChanged -= GameplayStatisticsNumberOfMedalsChanged;
	}
	#endregion
}
