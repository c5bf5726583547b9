/*
 * Tracks progress toward an achievement as the longest target streak divided by the required
 * streak. It is computed from the shared gameplay statistics in Awake and recomputed on each
 * streak change event.
 */
using System;
using UnityEngine;

public class TargetStreakAchievementController : AchievementController
{
	[SerializeField]
	private int longestTargetStreakRequired;

	public int LongestTargetStreakRequired {
		get {
			return longestTargetStreakRequired;
		}
	}

	#region Overrides
	public override void Awake() {
		base.Awake();
		Progress = ComputeProgress(GameplayStatistics.MainStatistics);
	}
	
	public override void BeginListeningToGameplayEvents() {
		base.BeginListeningToGameplayEvents();
		GameplayStatistics.MainStatistics.LongestTargetStreakChanged += GameplayStatisticsLongestTargetStreakChanged;
	}

	public void GameplayStatisticsLongestTargetStreakChanged (GameplayStatistics obj)
	{
		Progress = ComputeProgress(obj);
	}
	
	public float ComputeProgress(GameplayStatistics statistics) {
		if (statistics == null) {
			return 0.0f;
		}
		// With a streak of 3 and 5 required, progress is 0.6; a streak of 7 gives 1.4, since
		// nothing here caps it.
		return statistics.LongestTargetStreak / (float)LongestTargetStreakRequired;
	}
	
	public override void EndListeningToGameplayEvents() {
		// Unsubscribes before the base teardown, the reverse of the subscribe order in
		// BeginListeningToGameplayEvents.
		GameplayStatistics.MainStatistics.LongestTargetStreakChanged -= GameplayStatisticsLongestTargetStreakChanged;
		base.EndListeningToGameplayEvents();
	}
	#endregion
}
