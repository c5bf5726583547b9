/*
 * Inspector-set data for one gameplay mode, including its ordered point challenges. It finds the
 * best challenge a score reaches and sums coin rewards over a span of challenges.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameplayModeConfig : MonoBehaviour
{
		public string ModeName {
				get {
						return modeName;
				}
		}

		public string ModeShortDescription {
				get {
						return modeShortDescription;
				}
		}

		public string ModeDescription {
				get {
						return modeDescription;
				}
		}

		public string PlayingSceneName {
				get {
						return playingSceneName;
				}
		}

		public List<GameplayPointChallengeConfig> PointChallenges {
				get {
						return pointChallenges;
				}
		}

		[SerializeField]private string modeName;
		[SerializeField]private string modeShortDescription;
		[SerializeField]private string modeDescription;
		[SerializeField]private string playingSceneName;
		[SerializeField]private List<GameplayPointChallengeConfig> pointChallenges;

		/// <summary>
		/// Picks the last challenge in list order whose ScoreRequirement is at most scoreTotal. It
		/// searches a reversed copy so PointChallenges keeps its order. With requirements 100, 250
		/// and 500 and a score of 300, the 250 challenge is returned, and a score below 100 gives
		/// null.
		/// </summary>
		public GameplayPointChallengeConfig GetHighestPointChallenge (float scoreTotal)
		{
				if (PointChallenges == null) {
						return null;
				}

				List<GameplayPointChallengeConfig> reversedPointChallenges = new List<GameplayPointChallengeConfig> (PointChallenges);
				reversedPointChallenges.Reverse ();
		
				foreach (GameplayPointChallengeConfig challengeConfig in reversedPointChallenges) {
						if (challengeConfig.ScoreRequirement <= scoreTotal) {
								return challengeConfig;
						}
				}

				return null;
		}

		public float GetCoinRewardTotal (GameplayPointChallengeConfig highestPointChallengeConfig, GameplayPointChallengeConfig lowestPointChallengeConfig = null)
		{
				if (PointChallenges == null) {
						return 0f;
				}

				// A lowest config that is not in the list, such as the default null, gives index
				// -1, so the sum runs from highest down to the first entry. With rewards 10, 20
				// and 40 and highest at index 2, that is 70, or 60 when lowest is at index 0. A
				// highest config not in the list gives a total of 0.
				int highestIndex = PointChallenges.IndexOf (highestPointChallengeConfig);
				int lowestIndex = PointChallenges.IndexOf (lowestPointChallengeConfig);

				float coinRewardTotal = 0f;
				for (int i = highestIndex; i > lowestIndex && i >= 0; i--) {
						coinRewardTotal += PointChallenges [i].CoinReward;
				}

				return coinRewardTotal;
		}
}
