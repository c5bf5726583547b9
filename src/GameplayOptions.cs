/*
 * Persistent player settings shared through one lazily loaded instance: the selected mode and
 * difficulty indices, the coin balance, and the highest unlocked difficulty for each mode. Values
 * are read from PlayerPrefsSerializer once, on Awake or on the first Save, and written back on
 * focus changes and level loads. To unlock a difficulty, the code checks that it is the next index
 * after the current highest for the selected mode, charges its coin cost, then records it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameplayOptions : MonoBehaviour
{
		public const string PlayerPrefsKey = "GameplayOptions";

		private static GameplayOptions sharedOptions;

		public static GameplayOptions SharedOptions {
				get {
						if (sharedOptions == null) {
								sharedOptions = SingletonUtility.LoadSingleton<GameplayOptions> ("Shared Gameplay Options");
						}

						return sharedOptions;
				}
		}

		[SerializeField]
		private int selectedModeIndex;

		public int SelectedModeIndex {
				get {
						return selectedModeIndex;
				}
				set {
						selectedModeIndex = value;
				}
		}

		public GameplayModeConfig GetSelectedModeConfig (GameplayConfig config)
		{
				if (config == null) {
						return null;
				}

				return config.GetModeConfig (SelectedModeIndex);
		}

		[SerializeField]
		private int selectedDifficultyIndex;

		public int SelectedDifficultyIndex {
				get {
						return selectedDifficultyIndex;
				}
				set {
						selectedDifficultyIndex = value;
				}
		}

		public GameplayDifficultyConfig GetSelectedDifficultyConfig (GameplayConfig config)
		{
				if (config == null) {
						return null;
				}

				return config.GetDifficultyConfig (SelectedDifficultyIndex);
		}

		[SerializeField]
		private float coinsEarned;

		public float CoinsEarned {
				get {
						return coinsEarned;
				}
				set {
						coinsEarned = value;
				}
		}

		[SerializeField]
		private List<int> unlockedDifficultyIndexByMode;

		public List<int> UnlockedDifficultyIndexByMode {
				get {
						return unlockedDifficultyIndexByMode;
				}
		}

		private bool loaded;

		private PlayerPrefsSerializer serializer;

		/// <summary>
		/// Created on first use and bound to PlayerPrefsKey, so Load and Save share one serializer.
		/// </summary>
		private PlayerPrefsSerializer Serializer {
				get {
						if (serializer == null) {
								serializer = new PlayerPrefsSerializer ();
								serializer.Key = PlayerPrefsKey;
						}

						return serializer;
				}
		}

		public void Awake ()
		{
				Load ();
		}

		/// <summary>
		/// Runs on both focus gain and focus loss, so settings are written whenever the app is left
		/// or resumed.
		/// </summary>
		public void OnApplicationFocus (bool focus)
		{
				Save ();
		}

		public void OnLevelWasLoaded (int levelIndex)
		{
				Save ();
		}

		public void Load ()
		{
				// The loaded flag turns later calls into no-ops, so stored values never overwrite
				// changes made after the first load.
				if (loaded) {
						return;
				}

				Serializer.Deserialize ();
		
				Serializer.GetValue ("SelectedModeIndex", out selectedModeIndex);
				Serializer.GetValue ("SelectedDifficultyIndex", out selectedDifficultyIndex);
				Serializer.GetValue ("CoinsEarned", out coinsEarned);
				string unlockedDifficultyKey = "UnlockedDifficulty";
				int modeIndex = 0;
				int unlockedDifficultyIndex;
				// Entries for each mode are keyed UnlockedDifficulty0, UnlockedDifficulty1 and so
				// on, and reading stops at the first index for which GetValue reports no value.
				while (Serializer.GetValue(unlockedDifficultyKey + modeIndex, out unlockedDifficultyIndex)) {
						SetUnlockedDifficultyIndex (unlockedDifficultyIndex, modeIndex);
						modeIndex++;
				}

				loaded = true;
		}

		public void Save ()
		{
				// Loading first stops a Save that runs before Awake from writing default field
				// values over the stored ones.
				Load ();

				Dictionary<string, string> entries = new Dictionary<string, string> ();
				entries["SelectedModeIndex"] = SelectedModeIndex.ToString();
				entries["SelectedDifficultyIndex"] = SelectedDifficultyIndex.ToString();
				entries["CoinsEarned"] = CoinsEarned.ToString();
				string unlockedDifficultyKey = "UnlockedDifficulty";
				// Writes one key per list slot, matching the sequential keys that Load reads back.
				for (int i = 0; i < UnlockedDifficultyIndexByMode.Count; i++) {
						entries[unlockedDifficultyKey  + i] = GetUnlockedDifficultyIndex(i).ToString();
				}

				Serializer.AddEntries (entries);
				Serializer.Serialize ();
		}

		public bool CanPayCoins (float coins)
		{
				return CoinsEarned >= coins;
		}

		/// <summary>
		/// Deducts only when the balance covers the cost, so this path never takes CoinsEarned
		/// below zero.
		/// </summary>
		public bool PayCoins (float coins)
		{
				bool canPay = CanPayCoins (coins);
				if (canPay) {
						CoinsEarned -= coins;
				}

				return canPay;
		}

		public bool CanPlayDifficulty (GameplayDifficultyConfig difficultyConfig, GameplayConfig config)
		{
				if (difficultyConfig == null || config == null) {
						return false;
				}

				int difficultyIndex = config.GetDifficultyIndex (difficultyConfig);
				return CanPlayDifficulty (difficultyIndex);
		}

		public bool CanPlayDifficulty (int difficultyIndex)
		{
				// Checks against the selected mode only. A mode with no recorded entry counts as
				// having index 0 unlocked, so difficulty 0 is playable there.
				return GetUnlockedDifficultyIndex (SelectedModeIndex) >= difficultyIndex;
		}

		public int GetUnlockedDifficultyIndex (int modeIndex)
		{
				if (modeIndex >= UnlockedDifficultyIndexByMode.Count) {
						return 0;
				}
		
				return UnlockedDifficultyIndexByMode [modeIndex];
		}

		public bool CanUnlockDifficulty (GameplayDifficultyConfig difficultyConfig, GameplayConfig config)
		{
				return difficultyConfig != null && config != null && CanPayCoins (difficultyConfig.CoinCost) && IsDifficultyUnlockCandidate (difficultyConfig, config);
		}

		private bool IsDifficultyUnlockCandidate(GameplayDifficultyConfig difficultyConfig, GameplayConfig config) {
				if (difficultyConfig == null || config == null) {
						return false;
				}

				int difficultyIndex = config.GetDifficultyIndex (difficultyConfig);
				// Only the next difficulty counts: with index 1 unlocked, only index 2 is a
				// candidate, and difficulties already unlocked or further ahead are rejected.
				return GetUnlockedDifficultyIndex(SelectedModeIndex) == difficultyIndex - 1;
		}

		public void UnlockDifficulty (GameplayDifficultyConfig difficultyConfig, GameplayConfig config)
		{
				// CanUnlockDifficulty checks the balance and candidacy first, and PayCoins then
				// deducts the cost before the unlock is recorded.
				if (difficultyConfig == null || config == null || !CanUnlockDifficulty (difficultyConfig, config) || !PayCoins (difficultyConfig.CoinCost)) {
						return;
				}

				int difficultyIndex = config.GetDifficultyIndex (difficultyConfig);
				SetUnlockedDifficultyIndex (difficultyIndex, SelectedModeIndex);
		}

		private void SetUnlockedDifficultyIndex (int difficultyIndex, int modeIndex)
		{
				if (unlockedDifficultyIndexByMode == null) {
						unlockedDifficultyIndexByMode = new List<int> ();
				}
		
				// Pads missing modes with 0, so setting mode 2 on an empty list gives [0, 0,
				// difficultyIndex].
				while (modeIndex >= unlockedDifficultyIndexByMode.Count) {
						unlockedDifficultyIndexByMode.Add (0);
				}
		
				unlockedDifficultyIndexByMode [modeIndex] = difficultyIndex;
		}
}
