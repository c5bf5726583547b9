/*
 * Tracks progress toward an achievement as the number of throws recorded for one throw animation
 * name divided by the required count. It is computed in Awake and recomputed whenever the throw
 * count changes.
 */
using System;
using UnityEngine;

public class ThrowStyleAchievementController : AchievementController
{
	[SerializeField]
	private string throwAnimationName;

	[SerializeField]
	private int numberOfThrowsRequired;

	/// <summary>
	/// Holds the statistics instance that was subscribed to, so unsubscribing targets that same
	/// object; null while not listening.
	/// </summary>
	private GameplayStatistics statistics;

	public string ThrowAnimationName {
		get {
			return throwAnimationName;
		}
	}

	public int NumberOfThrowsRequired {
		get {
			return numberOfThrowsRequired;
		}
	}

	#region Overrides
	public override void Awake() {
		base.Awake();
		Progress = ComputeProgress();
	}

	private float ComputeProgress() {
		int numberOfThrows = GameplayStatistics.MainStatistics.GetNumberOfThrows(ThrowAnimationName);
		// For example, 4 throws with 10 required gives 0.4.
		return numberOfThrows / (float)NumberOfThrowsRequired;
	}

	public override void BeginListeningToGameplayEvents() {
		base.BeginListeningToGameplayEvents();
		statistics = GameplayStatistics.MainStatistics;
		BeginListeningToStatisticsEvents();
	}

	private void BeginListeningToStatisticsEvents() {
		if (statistics == null) {
			return;
		}
		statistics.NumberOfThrowsPerformedChanged += GameplayStatisticsNumberOfThrowsChanged;
	}

	public void GameplayStatisticsNumberOfThrowsChanged (GameplayStatistics obj)
	{
		Progress = ComputeProgress();
	}
	
	public override void EndListeningToGameplayEvents() {
		EndListeningToStatisticsEvents();
		// Cleared after unsubscribing so a second call does nothing.
		statistics = null;
		base.EndListeningToGameplayEvents();
	}

	private void EndListeningToStatisticsEvents() {
		if (statistics == null) {
			return;
		}
		statistics.NumberOfThrowsPerformedChanged -= GameplayStatisticsNumberOfThrowsChanged;
	}
	#endregion
}
