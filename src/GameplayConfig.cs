/*
 * Lazily loaded shared holder of the mode and difficulty configuration lists. It offers
 * bounds-checked lookup by index, and previous/next index stepping that is clamped to the list for
 * selection screens.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameplayConfig : MonoBehaviour
{
		public static string SharedConfigPrefabName = "Lite Gameplay Config";

		private static GameplayConfig sharedConfig;

		/// <summary>
		/// Loads through SingletonUtility with the SharedConfigPrefabName only when no instance is
		/// cached yet.
		/// </summary>
		public static GameplayConfig SharedConfig {
				get {
						if (sharedConfig == null) {
								sharedConfig = SingletonUtility.LoadSingleton<GameplayConfig> (SharedConfigPrefabName);
						}

						return sharedConfig;
				}
		}

		public List<GameplayModeConfig> ModeConfigs {
				get {
						return modeConfigs;
				}
		}

		public List<GameplayDifficultyConfig> DifficultyConfigs {
				get {
						return difficultyConfigs;
				}
		}

		[SerializeField]private List<GameplayModeConfig> modeConfigs;
		[SerializeField]private List<GameplayDifficultyConfig> difficultyConfigs;

		/// <summary>
		/// A missing list or an out-of-range index gives null rather than an exception, so callers
		/// such as GameplayOptions must handle null.
		/// </summary>
		public GameplayModeConfig GetModeConfig (int index)
		{
				if (ModeConfigs == null || index < 0 || index >= ModeConfigs.Count) {
						return null;
				}

				return ModeConfigs [index];
		}

		public int GetPreviousModeConfigIndex (int index)
		{
				if (ModeConfigs == null) {
						return 0;
				}

				// Stepping stops at the ends instead of wrapping: with three modes, the previous
				// index of 0 stays 0.
				return Mathf.Clamp (index - 1, 0, ModeConfigs.Count - 1);
		}

		public int GetNextModeConfigIndex (int index)
		{
				if (ModeConfigs == null) {
						return 0;
				}

				return Mathf.Clamp (index + 1, 0, ModeConfigs.Count - 1);
		}

		public GameplayDifficultyConfig GetDifficultyConfig (int index)
		{
				if (DifficultyConfigs == null || index < 0 || index >= DifficultyConfigs.Count) {
						return null;
				}

				return DifficultyConfigs [index];
		}

		/// <summary>
		/// Returns -1 when the config is not in the list, as List.IndexOf does.
		/// </summary>
		public int GetDifficultyIndex (GameplayDifficultyConfig difficultyConfig)
		{
				return DifficultyConfigs.IndexOf (difficultyConfig);
		}

		public int GetPreviousDifficultyConfigIndex (int index)
		{
				if (DifficultyConfigs == null) {
						return 0;
				}

				return Mathf.Clamp (index - 1, 0, DifficultyConfigs.Count - 1);
		}

		public int GetNextDifficultyConfigIndex (int index)
		{
				if (DifficultyConfigs == null) {
						return 0;
				}

				// With three difficulties, the next index after 2 stays 2.
				return Mathf.Clamp (index + 1, 0, DifficultyConfigs.Count - 1);
		}
}
