/*
 * Counts consecutive hits in a combo, keeps the best count reached, and turns a hit count into a
 * score multiplier using an optional ComboMultiplierConfig. AddHit raises HitAdded with the new
 * count. EndSequence resets the count to zero and raises SequenceEnded with the count the sequence
 * reached.
 */
using UnityEngine;
using System;

public class ComboCounter : MonoBehaviour
{
		public delegate void EventHandler (object sender, ComboCounterEventArgs args);

		public event EventHandler HitAdded;
		public event EventHandler SequenceEnded;

		public ComboMultiplierConfig MultiplierConfig {
				get;
				set;
		}

		public int NumberOfHits {
				get {
						return numberOfHits;
				}
		}

		public int HighestNumberOfHits {
				get {
						return highestNumberOfHits;
				}
		}

		public float Multiplier {
				get {
						return GetMultiplier (NumberOfHits);
				}
		}

		public float HighestMultiplier {
				get {
						return GetMultiplier (HighestNumberOfHits);
				}
		}

		private int numberOfHits;
		private int highestNumberOfHits;

		public void AddHit ()
		{
				numberOfHits++;
				UpdateHighestNumberOfHitsIfNeeded ();

				NotifyEvent (HitAdded, new ComboCounterEventArgs (this, numberOfHits));
		}

		private void UpdateHighestNumberOfHitsIfNeeded ()
		{
				if (highestNumberOfHits < numberOfHits) {
						highestNumberOfHits = numberOfHits;
				}
		}

		private void NotifyEvent (EventHandler eventHandler, ComboCounterEventArgs args)
		{
				if (eventHandler != null) {
						eventHandler.Invoke (this, args);
				}
		}

		public void EndSequence ()
		{
				// The args are built before the reset so SequenceEnded handlers get the ended
				// count, but NumberOfHits already reads zero inside those handlers.
				ComboCounterEventArgs args = new ComboCounterEventArgs (this, numberOfHits);
				numberOfHits = 0;

				NotifyEvent (SequenceEnded, args);
		}

		/// <summary>
		/// Entries are read in list order, and the result is the multiplier of the first entry
		/// whose NumberOfHits is at least hits, or the last entry's otherwise. With entries (3,
		/// 1.5) and (6, 2), 2 hits gives 1.5 and 5 or 10 hits give 2. No config or no entries gives
		/// 1.
		/// </summary>
		public float GetMultiplier (int hits)
		{
				if (MultiplierConfig == null) {
						return 1f;
				}

				float result = 1f;
				foreach (ComboMultiplierConfigEntry entry in MultiplierConfig.Entries) {
						result = entry.Multiplier;
						if (hits <= entry.NumberOfHits) {
								break;
						}
				}

				return result;
		}
}
