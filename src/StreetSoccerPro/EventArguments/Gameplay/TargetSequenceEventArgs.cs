/*
 * Carries one scored target hit to ScoreEntryAdded subscribers: the mode that scored it, the
 * original TargetEventArgs and the ScoreComponentEntry built from them.
 */
using UnityEngine;
using System;

using StreetSoccerPro.Gameplay.TargetSequence;

namespace StreetSoccerPro.EventArguments.Gameplay
{
	public class TargetSequenceEventArgs : EventArgs
	{
		#region Constructors

		public TargetSequenceEventArgs(GameplayMode gameplayMode, TargetEventArgs args, ScoreComponentEntry entry)
		{
			this.GameplayMode = gameplayMode;
			this.Args = args;
			this.Entry = entry;
		}

		#endregion

		#region Properties

		public GameplayMode GameplayMode { get; set; }

		public TargetEventArgs Args { get; set; }

		public ScoreComponentEntry Entry { get; set; }

		#endregion
	}
}
