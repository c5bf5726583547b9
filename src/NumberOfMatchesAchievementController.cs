/*
 * Progress is matches played divided by matches required; for example, 4 of 10 gives 0.4. The base
 * setter clamps this value. It is seeded from the main statistics in Awake and recomputed on each
 * match-count change while a gameplay mode is running.
 */
using UnityEngine;

public class NumberOfMatchesAchievementController : AchievementController
{
	#region Inspector
	[SerializeField]
	private int numberOfMatchesRequired;
	#endregion
	
	#region Convenience
	public int NumberOfMatchesRequired
	{
		get { return numberOfMatchesRequired; }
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
		GameplayStatistics.MainStatistics.NumberOfMatchesPlayedChanged += GameplayStatisticsNumberOfMatchesPlayedChanged;
	}

	public void GameplayStatisticsNumberOfMatchesPlayedChanged(GameplayStatistics obj)
	{
		Progress = ComputeProgress(obj);
	}
	#endregion
	
	#region Computing Progress
	public float ComputeProgress(GameplayStatistics statistics)
	{
		if (statistics == null)
			return 0;
		// Both operands are cast to float so a partial count yields a fraction instead of integer
		// 0.
		return (float)statistics.NumberOfMatchesPlayed / (float)NumberOfMatchesRequired;
	}
	#endregion

	public override void EndListeningToGameplayEvents()
	{
		// Detaches from the same MainStatistics object hooked when listening began.
		GameplayStatistics.MainStatistics.NumberOfMatchesPlayedChanged -= GameplayStatisticsNumberOfMatchesPlayedChanged;
		base.EndListeningToGameplayEvents();
	}
}
