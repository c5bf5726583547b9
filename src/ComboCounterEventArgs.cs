/*
 * Event payload carrying the raising ComboCounter and its hit count at the moment of the event.
 */
using UnityEngine;
using System;

public class ComboCounterEventArgs : EventArgs
{
		public ComboCounterEventArgs (ComboCounter comboCounter, int numberOfHits)
		{
				ComboCounter = comboCounter;
				NumberOfHits = numberOfHits;
		}

		public ComboCounter ComboCounter {
				get;
				set;
		}

		public int NumberOfHits {
				get;
				set;
		}
}
