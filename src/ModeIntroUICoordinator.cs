/*
 * Drives the mode intro screen from the shared gameplay options and config: it fills labels for
 * the selected mode, high score and coin total, and styles the play button by whether the selected
 * difficulty is unlocked. Previous and next commands step the selected difficulty index through
 * the config and redraw the screen. Play either starts the game when the difficulty is playable or
 * tries to unlock it and redraws. Handlers are subscribed in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class ModeIntroUICoordinator : IntroUICoordinator
{
    [SerializeField]
    private ModeIntroUIController uiController;
    /// <summary>
    /// Numeric format string passed to int.ToString for both the coin total and the unlock cost.
    /// </summary>
    [SerializeField]
    private string coinAmountTextFormat;
    [SerializeField]
    private string lockedDifficultySpriteName;
    [SerializeField]
    private string unlockedDifficultySpriteName;

    [SerializeField]
    private string previousSceneName;
    
    public ModeIntroUIController UIController
    {
        get
        {
            return this.uiController;
        }
    }

    public string CoinAmountTextFormat
    {
        get
        {
            return coinAmountTextFormat;
        }
    }
    public string LockedDifficultySpriteName
    {
        get
        {
            return lockedDifficultySpriteName;
        }
    }
    public string UnlockedDifficultySpriteName
    {
        get
        {
            return unlockedDifficultySpriteName;
        }
    }
    public string PreviousSceneName
    {
        get
        {
            return previousSceneName;
        }
    }
    
    public void Awake()
    {
        BeginListeningToUIEvents();
    }

    public void Start()
    {
        SetupUI();
    }

    /// <summary>
    /// Rebuilds every displayed value from the shared state on each call, so any change to the
    /// options shows up once this is called again.
    /// </summary>
    private void SetupUI()
    {
        if(UIController == null) { return; }

        GameplayOptions options = GameplayOptions.SharedOptions;
        GameplayConfig configs = GameplayConfig.SharedConfig;

        GameplayModeConfig selectedMode = options.GetSelectedModeConfig(configs);

        UIController.ModeTitleLabel.text = selectedMode.ModeName;
        UIController.ModeDescriptionLabel.text = selectedMode.ModeDescription;
        // "d5" pads with zeros to at least five digits, e.g. 42 becomes 00042.
        UIController.HighScoreValueLabel.text = GameplayStatistics.MainStatistics.GetHighestScore(options.SelectedModeIndex).ToString("d5");
        // Coins are floored before formatting, so 12.9 earned shows as 12.
        UIController.CoinTotalLabel.text = Mathf.FloorToInt(options.CoinsEarned).ToString(CoinAmountTextFormat);
        
        int selectedDifficulty = options.SelectedDifficultyIndex;
        bool selectedDifficultyIsUnlocked = options.CanPlayDifficulty(selectedDifficulty);

        // One sprite name is used for all four button states, so the button looks the same in
        // every state and shows only locked or unlocked.
        string selectedDifficultySpriteName = selectedDifficultyIsUnlocked ? UnlockedDifficultySpriteName : LockedDifficultySpriteName;

        UIImageButton playButton = UIController.PlayButton;
        playButton.normalSprite = selectedDifficultySpriteName;
        playButton.hoverSprite = selectedDifficultySpriteName;
        playButton.pressedSprite = selectedDifficultySpriteName;
        playButton.disabledSprite = selectedDifficultySpriteName;
        playButton.target.spriteName = selectedDifficultySpriteName;

        UILabel unlockCoinCostLabel = UIController.UnlockCoinCostLabel;
        GameplayDifficultyConfig selectedDifficultyConfig = options.GetSelectedDifficultyConfig(configs);
        unlockCoinCostLabel.text = Mathf.FloorToInt(selectedDifficultyConfig.CoinCost).ToString(CoinAmountTextFormat);

        // The cost is always computed but shown only when the difficulty is locked.
        unlockCoinCostLabel.gameObject.SetActive(!selectedDifficultyIsUnlocked);
    }

    public void OnDestroy()
    {
        EndListeningToUIEvents();
    }
    
    private void BeginListeningToUIEvents()
    {
        if(UIController == null) { return; }

        UIController.CommitPreviousDifficultySelection += UIControllerCommitPreviousDifficultySelection;
        UIController.CommitNextDifficultySelection += UIControllerCommitNextDifficultySelection;
        UIController.CommitPlay += UIControllerCommitPlay;
        UIController.CommitBack += UIControllerCommitBack;
    }

    public void UIControllerCommitPlay(ModeIntroUIController obj)
    {
        GameplayOptions options = GameplayOptions.SharedOptions;
        
        // On a locked difficulty the play button acts as an unlock attempt; the game loads only on
        // a later press, once the difficulty is playable.
        if(!options.CanPlayDifficulty(options.SelectedDifficultyIndex))
        {
            TryUnlockingDifficulty();
            return;
        }

        BeginLoadingGame();
    }

    private void TryUnlockingDifficulty()
    {
        GameplayOptions options = GameplayOptions.SharedOptions;
        GameplayConfig configs = GameplayConfig.SharedConfig;

        GameplayDifficultyConfig selectedDifficulty = options.GetSelectedDifficultyConfig(configs);

        // Whether the unlock succeeds, for instance with too few coins, is decided by
        // UnlockDifficulty; the redraw below shows the result either way.
        options.UnlockDifficulty(selectedDifficulty, configs);

        SetupUI();
    }

    public void UIControllerCommitBack(ModeIntroUIController obj)
    {
        Application.LoadLevel(PreviousSceneName);
    }

    public void UIControllerCommitPreviousDifficultySelection(ModeIntroUIController obj)
    {
        GameplayOptions options = GameplayOptions.SharedOptions;
        GameplayConfig configs = GameplayConfig.SharedConfig;
        // The config computes the new index, including at either end of the list; this class only
        // stores it and redraws.
        options.SelectedDifficultyIndex = configs.GetPreviousDifficultyConfigIndex(options.SelectedDifficultyIndex);

        SetupUI();
    }

    public void UIControllerCommitNextDifficultySelection(ModeIntroUIController obj)
    {
        GameplayOptions options = GameplayOptions.SharedOptions;
        GameplayConfig configs = GameplayConfig.SharedConfig;

        options.SelectedDifficultyIndex = configs.GetNextDifficultyConfigIndex(options.SelectedDifficultyIndex);
        SetupUI();
    }
    
    private void EndListeningToUIEvents()
    {
        if(UIController == null) { return; }

        UIController.CommitPreviousDifficultySelection -= UIControllerCommitPreviousDifficultySelection;
        UIController.CommitNextDifficultySelection -= UIControllerCommitNextDifficultySelection;
        UIController.CommitPlay -= UIControllerCommitPlay;
        UIController.CommitBack -= UIControllerCommitBack;
    }
}
