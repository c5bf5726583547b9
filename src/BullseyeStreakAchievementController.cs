/*
 * Progress is the longest bullseye streak divided by the required streak; for example, 3 of 5
 * gives 0.6. The base setter clamps this value. It is seeded from the main statistics in Awake and
 * recomputed on each streak change while a gameplay mode is running.
 */
using UnityEngine;

public class BullseyeStreakAchievementController : AchievementController
{
	#region Inspector
	[SerializeField]
	private int longestBullseyeStreakRequired;
	#endregion
	
	#region Convenience
	public int LongestBullseyeStreakRequired
	{
		get { return longestBullseyeStreakRequired; }
	}
	#endregion
	
	#region Unity Messages
	public override void Awake ()
	{
		base.Awake ();
		Progress = ComputeProgress(GameplayStatistics.MainStatistics);
	}
	#endregion
	
	#region Event Processing
	public override void BeginListeningToGameplayEvents()
	{
		base.BeginListeningToGameplayEvents();
		GameplayStatistics.MainStatistics.LongestBullseyeStreakChanged += GameplayStatisticsLongestBullseyeStreakChanged;
	}

	public void GameplayStatisticsLongestBullseyeStreakChanged(GameplayStatistics obj)
	{
		Progress = ComputeProgress(obj);
	}
	#endregion
	
	#region Computing Progress
	public float ComputeProgress(GameplayStatistics statistics)
	{
		if (statistics == null)
			return 0;
		// Both operands are cast to float, so 3/5 yields 0.6 rather than integer 0.
		return (float)statistics.LongestBullseyeStreak / (float)LongestBullseyeStreakRequired;
	}
	#endregion

	public override void EndListeningToGameplayEvents()
	{
		// Detaches from the same MainStatistics object that BeginListeningToGameplayEvents hooked.
		GameplayStatistics.MainStatistics.LongestBullseyeStreakChanged -= GameplayStatisticsLongestBullseyeStreakChanged;
		base.EndListeningToGameplayEvents();
	}
}
