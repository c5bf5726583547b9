/*
 * Keeps throw, hit and bullseye counts and the current target and bullseye streaks, raising
 * ThrowAdded or HitAdded after each update. Streak logic relies on AddThrow for each throw
 * followed by AddHit when it lands. A throw without a hit before the next AddThrow resets both
 * streaks. Each hit may also raise the longest-streak records in GameplayStatistics, and Total
 * sums the totals of the registered components.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScoreController : MonoBehaviour
{
    public event Action<ScoreController> ThrowAdded;
    public event Action<ScoreController, bool> HitAdded;

    private int numberOfHits;
    private int numberOfBullseyeHits;
    private int numberOfThrows;
    private int currentTargetStreak;
    private int currentBullseyeStreak;
    
    private bool waitingForHit;

    private HashSet<ScoreComponent> components;

    public int NumberOfHits
    {
        get
        {
            return numberOfHits;
        }
    }

    public int NumberOfBullseyeHits
    {
        get
        {
            return numberOfBullseyeHits;
        }
    }

    public int NumberOfThrows
    {
        get
        {
            return numberOfThrows;
        }
    }

    public int CurrentTargetStreak
    {
        get
        {
            return currentTargetStreak;
        }
    }

    public int CurrentBullseyeStreak
    {
        get
        {
            return currentBullseyeStreak;
        }
    }
    
    public HashSet<ScoreComponent> Components
    {
        get
        {
            if (components == null)
            {
                components = new HashSet<ScoreComponent>();
            }

            return components;
        }
    }

    public float Total
    {
        get
        {
            float total = 0f;
            
            foreach (ScoreComponent component in Components)
            {
                total += component.Total;
            }
            
            return total;
        }
    }

    public void AddThrow()
    {
        numberOfThrows++;
        ResetStreaksIfNeeded();
        waitingForHit = true;

        if (ThrowAdded != null)
        {
            ThrowAdded(this);
        }
    }

    /// <summary>
    /// For example, throw, hit, throw, hit gives a target streak of 2. Throw followed by throw
    /// resets both streaks on the second AddThrow, because waitingForHit is still set.
    /// </summary>
    private void ResetStreaksIfNeeded()
    {
        if (!waitingForHit)
        {
            return;
        }

        currentTargetStreak = 0;
        currentBullseyeStreak = 0;
    }

    public void AddHit(bool bullseye)
    {
        numberOfHits++;
        IncrementStreaks(bullseye);
        UpdateStatistics();
        if (bullseye)
        {
            numberOfBullseyeHits++;
        }

        // Raised last, so handlers see the counts and streaks already updated.
        if (HitAdded != null)
        {
            HitAdded(this, bullseye);
        }
    }

    /// <summary>
    /// Every AddHit extends the target streak, even several hits for one throw; a non-bullseye hit
    /// zeroes only the bullseye streak.
    /// </summary>
    private void IncrementStreaks(bool bullseye)
    {
        waitingForHit = false;
        currentTargetStreak++;
        currentBullseyeStreak = (bullseye ? (currentBullseyeStreak + 1) : 0);
    }

    private void UpdateStatistics()
    {
        GameplayStatistics statistics = GameplayStatistics.MainStatistics;
        
        if (CurrentTargetStreak > statistics.LongestTargetStreak)
        {
            statistics.LongestTargetStreak = CurrentTargetStreak;
        }
        
        if (CurrentBullseyeStreak > statistics.LongestBullseyeStreak)
        {
            statistics.LongestBullseyeStreak = CurrentBullseyeStreak;
        }
    }
}
