/*
 * One serialized pair of a hit-count threshold and the multiplier that applies up to it.
 */
using UnityEngine;
using System;

[Serializable]
public class ComboMultiplierConfigEntry {
	[SerializeField]private int numberOfHits;
	[SerializeField]private float multiplier;

	public int NumberOfHits {
		get { return numberOfHits; }
	}

	public float Multiplier {
		get { return multiplier; }
	}
}
