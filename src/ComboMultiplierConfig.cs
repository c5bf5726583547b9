/*
 * Component holding the serialized list of hit thresholds and multipliers that ComboCounter reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComboMultiplierConfig : MonoBehaviour {
	[SerializeField]private List<ComboMultiplierConfigEntry> entries;

	public List<ComboMultiplierConfigEntry> Entries {
		get { return entries; }
	}
}
