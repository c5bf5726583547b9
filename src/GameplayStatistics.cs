/*
 * Keeps player statistics in memory: matches played, target and bullseye streaks, medal counts per
 * category, throw counts per animation name and the best score per mode. Each change can raise an
 * event, and the values are stored as integer strings through two PlayerPrefsSerializer instances.
 * One shared instance is created lazily through MainStatistics. Load runs once, from Awake or from
 * the first Save, and isDeserializing is true while it fills the data. Save writes both stores
 * whenever focus changes or a level loads. The number of high-score entries follows the current
 * mode count in GameplayConfig.SharedConfig.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Persistent player statistics. General values and throw counts are saved under two separate
/// PlayerPrefs keys.
/// </summary>
public class GameplayStatistics : MonoBehaviour
{
        /// <summary>
        /// Key for the store holding matches, streaks, medals and per-mode high scores; the
        /// throw-count key is built from it, giving "GameplayStatistics_NumberOfThrows".
        /// </summary>
        public const string PlayerPrefsKey = "GameplayStatistics";
        public const string NumberOfThrowsPlayerPrefsKey = PlayerPrefsKey + "_NumberOfThrows";

        /// <summary>
        /// Name passed to SingletonUtility.LoadSingleton when no shared instance exists yet.
        /// </summary>
        public const string MainStatisticsPrefabName = "Main Statistics";

        /// <summary>
        /// Entry names inside the general store; SaveGeneralStatistics writes each value as an
        /// integer string and LoadGeneralStatistics reads it back.
        /// </summary>
        public const string NumberOfMatchesPlayedSerializationKey = "NumberOfMatchesPlayed";
        public const string LongestTargetStreakSerializationKey = "LongestTargetStreak";
        public const string LongestBullseyeStreakSerializationKey = "LongestBullseyeStreak";
        public const string NumberOfBronzeMedalsSerializationKey = "BronzeMedals";
        public const string NumberOfSilverMedalsSerializationKey = "SilverMedals";
        public const string NumberOfGoldMedalsSerializationKey = "GoldMedals";
        public const string NumberOfBallerMedalsSerializationKey = "BallerMedals";
        public const string HighestScoreSerializationKey = "HighestScore";

		/// <summary>
		/// Cached shared instance; it stays null until MainStatistics is first read.
		/// </summary>
		private static GameplayStatistics mainStatistics;

		public static bool AreMainStatisticsCreated
		{
				get
				{
						// Unity overloads this comparison, so a destroyed instance also counts as
						// not created, and the next MainStatistics read loads a new one.
						return mainStatistics != null;
				}
		}

        public static GameplayStatistics MainStatistics
        {
            get
            {
                // Only the first read, or a read after the instance was destroyed, loads the
                // singleton; later reads return the cached one.
                if (!AreMainStatisticsCreated)
                {
					mainStatistics = SingletonUtility.LoadSingleton<GameplayStatistics>(MainStatisticsPrefabName);
                }

				return mainStatistics;
            }
        }
		
		/// <summary>
		/// Each event passes the instance whose value changed and is raised through
		/// EventUtilities.Notify.
		/// </summary>
		public event Action<GameplayStatistics> NumberOfMatchesPlayedChanged;
		public event Action<GameplayStatistics> LongestTargetStreakChanged;
		public event Action<GameplayStatistics> LongestBullseyeStreakChanged;
		public event Action<GameplayStatistics> NumberOfMedalsEarnedChanged;
		public event Action<GameplayStatistics> NumberOfThrowsPerformedChanged;
		public event Action<GameplayStatistics> HighestScoreChanged;

		private int numberOfMatchesPlayed;

		public int NumberOfMatchesPlayed {
				get {
						return numberOfMatchesPlayed;
				}
				set {
						// The old value is kept for the comparison below, so setting 5 over an
						// existing 5 stores it but raises no event.
						int previousValue = numberOfMatchesPlayed;
						numberOfMatchesPlayed = value;
						// Change events are skipped while loading, so restoring saved values does
						// not look like player progress.
						if (numberOfMatchesPlayed != previousValue && AreEventsEnabled) {
								EventUtilities.Notify<GameplayStatistics> (NumberOfMatchesPlayedChanged, this);
						}
				}
		}

		private int longestTargetStreak;

		public int LongestTargetStreak {
				get {
						return longestTargetStreak;
				}
				set {
						// Same rule as NumberOfMatchesPlayed: no event for an unchanged value or
						// while loading.
						int previousValue = longestTargetStreak;
						longestTargetStreak = value;
						if (longestTargetStreak != previousValue && AreEventsEnabled) {
								EventUtilities.Notify<GameplayStatistics> (LongestTargetStreakChanged, this);
						}
				}
		}

		private int longestBullseyeStreak;

		public int LongestBullseyeStreak {
				get {
						return longestBullseyeStreak;
				}
				set {
						int previousValue = longestBullseyeStreak;
						longestBullseyeStreak = value;
						if (longestBullseyeStreak != previousValue && AreEventsEnabled) {
								EventUtilities.Notify<GameplayStatistics> (LongestBullseyeStreakChanged, this);
						}
				}
		}

		/// <summary>
		/// Medal counts keyed by category, built lazily by the property below.
		/// </summary>
		private Dictionary<GameplayPointChallengeConfig.MedalCategory, int> numberOfMedalsEarned;

		private Dictionary<GameplayPointChallengeConfig.MedalCategory, int> NumberOfMedalsEarned {
				// Every medal starts at 0, so reads and the save step never miss a key.
				get {
						if (numberOfMedalsEarned == null) {
								numberOfMedalsEarned = new Dictionary<GameplayPointChallengeConfig.MedalCategory, int> ();
								// Enum.GetValues returns every defined MedalCategory, so the
								// dictionary gets one zero entry per category.
								GameplayPointChallengeConfig.MedalCategory[] medals = (GameplayPointChallengeConfig.MedalCategory[])Enum.GetValues (typeof(GameplayPointChallengeConfig.MedalCategory));
								foreach (GameplayPointChallengeConfig.MedalCategory medal in medals) {
										numberOfMedalsEarned [medal] = 0;
								}
						}

						return numberOfMedalsEarned;
				}
		}

		/// <summary>
		/// Throw counts keyed by animation name; unlike the medal counts this starts empty, so a
		/// name exists only after it is set or loaded.
		/// </summary>
		private Dictionary<string, int> numberOfThrowsPerformed;

		private Dictionary<string, int> NumberOfThrowsPerformed {
				get {
						if (numberOfThrowsPerformed == null) {
								numberOfThrowsPerformed = new Dictionary<string, int> ();
						}

						return numberOfThrowsPerformed;
				}
		}

		/// <summary>
		/// Best score per mode index.
		/// </summary>
		private Dictionary<int, int> highestScores;

		private Dictionary<int, int> HighestScores {
				get {
						// Seeded with one zero per configured mode, which loads the shared
						// gameplay config on first use.
						if (highestScores == null) {
								highestScores = new Dictionary<int, int> ();
								GameplayConfig config = GameplayConfig.SharedConfig;
								for (int i = 0; i < config.ModeConfigs.Count; i++) {
										highestScores [i] = 0;
								}
						}

						return highestScores;
				}
		}

		public int GetNumberOfMedalsEarned (GameplayPointChallengeConfig.MedalCategory medal)
		{
				int numberOfMedals;
				// Every defined category is seeded, so this fallback is reached only for a value
				// cast from an undefined integer.
				if (!NumberOfMedalsEarned.TryGetValue (medal, out numberOfMedals)) {
						return 0;
				}

				return numberOfMedals;
		}

		public void SetNumberOfMedalsEarned (GameplayPointChallengeConfig.MedalCategory medal, int number)
		{
				NumberOfMedalsEarned [medal] = number;
				// Unlike the property setters, this always notifies, even with an unchanged value,
				// and ignores AreEventsEnabled.
				EventUtilities.Notify<GameplayStatistics> (NumberOfMedalsEarnedChanged, this);
		}

		/// <summary>
		/// A name that was never set or loaded reads as 0 and does not throw.
		/// </summary>
		public int GetNumberOfThrows (string animationName)
		{
				int number;
				if (!NumberOfThrowsPerformed.TryGetValue (animationName, out number)) {
						return 0;
				}

				return number;
		}

		/// <summary>
		/// Stores any value as given, including a lower count, and notifies on every call without
		/// checking AreEventsEnabled. Loading writes the dictionary directly, so Load raises no
		/// throw event.
		/// </summary>
		public void SetNumberOfThrows (string animationName, int number)
		{
				NumberOfThrowsPerformed [animationName] = number;
				EventUtilities.Notify<GameplayStatistics> (NumberOfThrowsPerformedChanged, this);
		}

		/// <summary>
		/// A mode index outside the seeded range reads as 0.
		/// </summary>
		public int GetHighestScore (int modeIndex)
		{
				int highestScore;
				if (!HighestScores.TryGetValue (modeIndex, out highestScore)) {
						return 0;
				}

				return highestScore;
		}

		public void SetHighestScore (int modeIndex, int score)
		{
				// A score only replaces the stored one if it is strictly higher, so the stored
				// value never goes down.
				if (GetHighestScore (modeIndex) >= score) {
						return;
				}

				// Example: with 120 stored, a score of 150 is stored and HighestScoreChanged is
				// raised, while 120 or 90 returns early with no event. A mode index missing from
				// the dictionary compares against 0, so any positive score adds it. Like the medal
				// setter, this ignores AreEventsEnabled.
				HighestScores [modeIndex] = score;
				EventUtilities.Notify<GameplayStatistics> (HighestScoreChanged, this);
		}

		/// <summary>
		/// True only inside Load, between the two loader calls; the setters read it through
		/// AreEventsEnabled.
		/// </summary>
		private bool isDeserializing;

		public bool IsDeserializing {
				get {
						return isDeserializing;
				}
		}

		public bool AreEventsEnabled {
				get {
						return !IsDeserializing;
				}
		}
		
		/// <summary>
		/// Set once Load finishes, so every later Load call returns immediately, including the one
		/// at the start of each Save.
		/// </summary>
		private bool loaded;

		private PlayerPrefsSerializer generalSerializer;

		/// <summary>
		/// Created on first use and then reused, so Load and Save share one serializer for the
		/// general key.
		/// </summary>
		private PlayerPrefsSerializer GeneralSerializer {
				get {
						if (generalSerializer == null) {
								generalSerializer = new PlayerPrefsSerializer ();
								generalSerializer.Key = PlayerPrefsKey;
						}

						return generalSerializer;
				}
		}

		private PlayerPrefsSerializer numberOfThrowsSerializer;

		private PlayerPrefsSerializer NumberOfThrowsSerializer {
				get {
						if (numberOfThrowsSerializer == null) {
								numberOfThrowsSerializer = new PlayerPrefsSerializer ();
								numberOfThrowsSerializer.Key = NumberOfThrowsPlayerPrefsKey;
						}

						return numberOfThrowsSerializer;
				}
		}

		public void Awake ()
		{
				Load ();
		}

		/// <summary>
		/// Runs on focus gain and on focus loss alike; the focus argument is not read.
		/// </summary>
		public void OnApplicationFocus (bool focus)
		{
				Save ();
		}

		/// <summary>
		/// Unity calls this after a scene loads, so each scene change writes the current
		/// statistics.
		/// </summary>
		public void OnLevelWasLoaded (int levelIndex)
		{
				Save ();
		}

		public void Load ()
		{
				if (loaded) {
						return;
				}

				// The flag is set around loading so the setters do not raise events. The medal and
				// score loaders write the dictionaries directly.
				isDeserializing = true;
				
				LoadGeneralStatistics ();
				LoadNumberOfThrowsStatistics ();

				isDeserializing = false;

				loaded = true;
		}

		private void LoadGeneralStatistics ()
		{
				// Deserialize reads the stored data under PlayerPrefsKey before any GetValue call.
				// The out arguments write the backing fields directly, so the property setters and
				// their events are not involved.
				GeneralSerializer.Deserialize ();
				GeneralSerializer.GetValue (NumberOfMatchesPlayedSerializationKey, out numberOfMatchesPlayed);
				GeneralSerializer.GetValue (LongestTargetStreakSerializationKey, out longestTargetStreak);
				GeneralSerializer.GetValue (LongestBullseyeStreakSerializationKey, out longestBullseyeStreak);
				GetSerializedMedalsEarned (GameplayPointChallengeConfig.MedalCategory.Bronze, NumberOfBronzeMedalsSerializationKey);
				GetSerializedMedalsEarned (GameplayPointChallengeConfig.MedalCategory.Silver, NumberOfSilverMedalsSerializationKey);
				GetSerializedMedalsEarned (GameplayPointChallengeConfig.MedalCategory.Gold, NumberOfGoldMedalsSerializationKey);
				GetSerializedMedalsEarned (GameplayPointChallengeConfig.MedalCategory.Baller, NumberOfBallerMedalsSerializationKey);
				GameplayConfig config = GameplayConfig.SharedConfig;
				// High scores are stored per mode under HighestScore0, HighestScore1 and so on,
				// for as many modes as the config has now.
				for (int i = 0; i < config.ModeConfigs.Count; i++) {
						GetSerializedHighestScore (i, HighestScoreSerializationKey + i);
				}
		}

		private void GetSerializedMedalsEarned (GameplayPointChallengeConfig.MedalCategory medal, string key)
		{
				int value;
				GeneralSerializer.GetValue (key, out value);
				NumberOfMedalsEarned [medal] = value;
		}

		private void GetSerializedHighestScore (int modeIndex, string key)
		{
				int value;
				GeneralSerializer.GetValue (key, out value);
				HighestScores [modeIndex] = value;
		}

		private void LoadNumberOfThrowsStatistics ()
		{
				// Reads the separate store under NumberOfThrowsPlayerPrefsKey. For example, a
				// stored "12" becomes 12, and a non-numeric value leaves that name unset, so it
				// reads as 0.
				NumberOfThrowsSerializer.Deserialize ();
				Dictionary<string, string> entries = new Dictionary<string, string> ();
				// Throw counts are keyed by animation name. Entries whose value does not parse as
				// an integer are dropped.
				NumberOfThrowsSerializer.GetEntries (entries);
				foreach (KeyValuePair<string, string> entry in entries) {
						int value;
						if (int.TryParse (entry.Value, out value)) {
								NumberOfThrowsPerformed [entry.Key] = value;
						}
				}
		}

		public void Save ()
		{
				// Load runs first so that a save before Awake does not write zeros over stored
				// statistics.
				Load ();

				// Writes both stores from the values in memory. The general store always gets
				// every fixed key plus one high score per current mode.
				SaveGeneralStatistics ();
				SaveNumberOfThrowsStatistics ();
		}

		private void SaveGeneralStatistics ()
		{
				GeneralSerializer.AddEntry (NumberOfMatchesPlayedSerializationKey, NumberOfMatchesPlayed.ToString ());
				GeneralSerializer.AddEntry (LongestTargetStreakSerializationKey, LongestTargetStreak.ToString ());
				GeneralSerializer.AddEntry (LongestBullseyeStreakSerializationKey, LongestBullseyeStreak.ToString ());
				AddSerializedMedalsEarned (GameplayPointChallengeConfig.MedalCategory.Bronze, NumberOfBronzeMedalsSerializationKey);
				AddSerializedMedalsEarned (GameplayPointChallengeConfig.MedalCategory.Silver, NumberOfSilverMedalsSerializationKey);
				AddSerializedMedalsEarned (GameplayPointChallengeConfig.MedalCategory.Gold, NumberOfGoldMedalsSerializationKey);
				AddSerializedMedalsEarned (GameplayPointChallengeConfig.MedalCategory.Baller, NumberOfBallerMedalsSerializationKey);
				GameplayConfig config = GameplayConfig.SharedConfig;
				// The count is read from the config at save time; with three modes this writes
				// HighestScore0 to HighestScore2.
				for (int i = 0; i < config.ModeConfigs.Count; i++) {
						AddSerializedHighestScore (i, HighestScoreSerializationKey + i);
				}
				// Entries are only added above; nothing reaches storage until Serialize runs.
				GeneralSerializer.Serialize ();
		}

		private void AddSerializedMedalsEarned (GameplayPointChallengeConfig.MedalCategory medal, string key)
		{
				// Direct indexing cannot miss here, because the property seeds every
				// MedalCategory.
				int value = NumberOfMedalsEarned [medal];
				GeneralSerializer.AddEntry (key, value.ToString ());
		}

		private void AddSerializedHighestScore (int modeIndex, string key)
		{
				// This indexes directly, so the mode count must not have grown since HighestScores
				// was first built, or the key is missing.
				int value = HighestScores [modeIndex];
				GeneralSerializer.AddEntry (key, value.ToString ());
		}

		private void SaveNumberOfThrowsStatistics ()
		{
				// Only names present in memory are added. Whether a stored name not seen in this
				// session is kept depends on how the serializer merges entries.
				foreach (KeyValuePair<string, int> entry in NumberOfThrowsPerformed) {
						// Counts are written as decimal strings, which is the form int.TryParse
						// accepts when the store is loaded.
						NumberOfThrowsSerializer.AddEntry (entry.Key, entry.Value.ToString ());
				}
				NumberOfThrowsSerializer.Serialize ();
		}
}
