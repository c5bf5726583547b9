/*
 * Inspector-set data for one difficulty level: its name, its environment scene, its coin price to
 * unlock, and multipliers read elsewhere. PointChallengeController, for example, applies
 * CoinRewardModifier to challenge coin rewards.
 */
using UnityEngine;

public class GameplayDifficultyConfig : MonoBehaviour
{
		public string DifficultyName {
				get {
						return difficultyName;
				}
		}

		public string EnvironmentSceneName {
				get {
						return environmentSceneName;
				}
		}

		public float CoinCost {
				get {
						return coinCost;
				}
		}

		public float Modifier {
				get {
						return modifier;
				}
		}

		public float ScoreModifier {
				get {
						return scoreModifier;
				}
		}

		public float CoinRewardModifier {
				get {
						return coinRewardModifier;
				}
		}

		public float AimAssistModifier {
				get {
						return aimAssistModifier;
				}
		}

		[SerializeField]private string difficultyName;
		[SerializeField]private string environmentSceneName;
		/// <summary>
		/// Coins charged by GameplayOptions.UnlockDifficulty to unlock this difficulty.
		/// </summary>
		[SerializeField]private float coinCost;
		[SerializeField]private float modifier;
		[SerializeField]private float scoreModifier;
		[SerializeField]private float coinRewardModifier;
		[SerializeField]private float aimAssistModifier;
}
