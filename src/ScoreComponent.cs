/*
 * Adds up the composite values of its entries' totals, recomputed on every read; the entry set
 * starts empty on first access and Entries hands out that same set for callers to fill.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreComponent : MonoBehaviour
{
    private HashSet<ScoreComponentEntry> entries;

    public HashSet<ScoreComponentEntry> Entries
    {
        get
        {
            if (entries == null)
            {
                entries = new HashSet<ScoreComponentEntry>();
            }

            return entries;
        }
    }

    public float Total
    {
        get
        {
            float total = 0f;

            foreach (ScoreComponentEntry entry in Entries)
            {
                total += entry.Total.CompositeValue;
            }

            return total;
        }
    }
}
