/*
 * Exposes the mode intro screen's labels and play button to a coordinator and turns button presses
 * into four events, each raised with this controller as the argument. It holds no game state; the
 * coordinator fills the labels and decides what each press does.
 */
using UnityEngine;
using System;

public class ModeIntroUIController : MonoBehaviour 
{
    [SerializeField]
    private UILabel modeTitleLabel;
    [SerializeField]
    private UILabel modeDescriptionLabel;
    [SerializeField]
    private UILabel highScoreValueLabel;
    [SerializeField]
    private UILabel coinTotalLabel;
    
    /// <summary>
    /// The coordinator swaps its sprites to show whether the selected difficulty is locked or
    /// unlocked.
    /// </summary>
    [SerializeField]
    private UIImageButton playButton;
    /// <summary>
    /// The coordinator shows this only while the selected difficulty is locked.
    /// </summary>
    [SerializeField]
    private UILabel unlockCoinCostLabel;
    
    public event Action<ModeIntroUIController> CommitPreviousDifficultySelection;
    public event Action<ModeIntroUIController> CommitNextDifficultySelection;
    public event Action<ModeIntroUIController> CommitPlay;
    public event Action<ModeIntroUIController> CommitBack;
    
    public UILabel ModeTitleLabel
    {
        get
        {
            return modeTitleLabel;
        }
    }
    public UILabel ModeDescriptionLabel
    {
        get
        {
            return modeDescriptionLabel;
        }
    }
    public UILabel HighScoreValueLabel
    {
        get
        {
            return highScoreValueLabel;
        }
    }
    public UILabel CoinTotalLabel
    {
        get
        {
            return coinTotalLabel;
        }
    }
    
    public UIImageButton PlayButton
    {
        get
        {
            return playButton;
        }
    }
    public UILabel UnlockCoinCostLabel
    {
        get
        {
            return unlockCoinCostLabel;
        }
    }
    
    public void PreviousDifficultyButtonPressed()
    {
        NotifyEvent(CommitPreviousDifficultySelection, this);
    }
    public void NextDifficultyButtonPressed()
    {
        NotifyEvent(CommitNextDifficultySelection, this);
    }
    public void PlayButtonPressed()
    {
        NotifyEvent(CommitPlay, this);
    }
    
    /// <summary>
    /// Raising an event with no subscribers does nothing instead of throwing a null reference
    /// exception, so presses before the coordinator subscribes or after it unsubscribes have no
    /// effect.
    /// </summary>
    private void NotifyEvent<ArgType>(Action<ArgType> action, ArgType arg)
    {
        if(action != null)
        {
            action(arg);
        }   
    }

    public void BackButtonPressed()
    {
        NotifyEvent(CommitBack, this);
    }
}
