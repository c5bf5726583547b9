/*
 * Listens to the GameplayMode of the GameplayController on the same GameObject. When a game ends,
 * it finds the highest point challenge the final score reached, credits its coin reward to
 * GameplayOptions, counts medals in GameplayStatistics and raises ChallengeBeaten. It subscribes
 * in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;
using System;

public class PointChallengeController : MonoBehaviour
{
		public event Action<PointChallengeController> ChallengeBeaten;

		public GameplayPointChallengeConfig LatestBeatenPointChallenge {
				get {
						return latestBeatenPointChallenge;
				}
		}

		public float LatestCoinReward {
				get {
						return latestCoinReward;
				}
		}

		private GameplayPointChallengeConfig latestBeatenPointChallenge;
		private float latestCoinReward;

		/// <summary>
		/// Looked up with GetComponent on every access, so it is null when no GameplayController is
		/// attached, and subscribing is then skipped.
		/// </summary>
		public GameplayController GameplayController {
				get {
						return GetComponent<GameplayController> ();
				}
		}

		public void Awake ()
		{
				BeginListeningToGameplayEvents ();
		}

		public void OnDestroy ()
		{
				EndListeningToGameplayEvents ();
		}

		private void BeginListeningToGameplayEvents ()
		{
				if (GameplayController == null) {
						return;
				}

				GameplayMode gameplayMode = GameplayController.GameplayMode;
				gameplayMode.GameplayStarted += GameplayModeGameplayStarted;
				gameplayMode.GameplayEnded += GameplayModeGameplayEnded;
		}

		public void GameplayModeGameplayStarted (GameplayMode obj)
		{
				// Only the reward is reset, so LatestBeatenPointChallenge keeps the previous
				// game's challenge until another one is beaten.
				latestCoinReward = 0f;
		}

		public void GameplayModeGameplayEnded (GameplayMode obj)
		{
				if (GameplayController == null || obj == null) {
						return;
				}

				ScoreController scoreController = GameplayController.ScoreController;
				float total = scoreController.Total;

				GameplayModeConfig modeConfig = obj.Config;
				GameplayPointChallengeConfig highestPointChallenge = modeConfig.GetHighestPointChallenge (total);
				if (highestPointChallenge != null) {
						GameplayDifficultyConfig difficultyConfig = GameplayController.DifficultyConfig;
						// The reward sums every challenge from the first up to the one reached,
						// then scales the sum by the difficulty's CoinRewardModifier. Rewards of
						// 10, 20 and 40 with the third reached and a modifier of 1.5 give 105.
						float coinReward = modeConfig.GetCoinRewardTotal (highestPointChallenge) * difficultyConfig.CoinRewardModifier;
						latestBeatenPointChallenge = highestPointChallenge;
						latestCoinReward = coinReward;
						GameplayOptions.SharedOptions.CoinsEarned += coinReward;

						AwardMedals (highestPointChallenge.Medal);

						EventUtilities.Notify<PointChallengeController> (ChallengeBeaten, this);
				}
		}

		private void AwardMedals (GameplayPointChallengeConfig.MedalCategory highestMedal)
		{
				GameplayStatistics statistics = GameplayStatistics.MainStatistics;
				// Every category up to and including the highest gets one more count, None
				// included: reaching Silver adds one each to None, Bronze and Silver.
				GameplayPointChallengeConfig.MedalCategory[] medals = (GameplayPointChallengeConfig.MedalCategory[])Enum.GetValues (typeof(GameplayPointChallengeConfig.MedalCategory));
				foreach (GameplayPointChallengeConfig.MedalCategory medal in medals) {
						if (medal <= highestMedal) {
								statistics.SetNumberOfMedalsEarned (medal, statistics.GetNumberOfMedalsEarned (medal) + 1);
						}
				}
		}

		private void EndListeningToGameplayEvents ()
		{
				if (GameplayController == null) {
						return;
				}

				GameplayMode gameplayMode = GameplayController.GameplayMode;
				gameplayMode.GameplayStarted -= GameplayModeGameplayStarted;
				gameplayMode.GameplayEnded -= GameplayModeGameplayEnded;
		}
}
