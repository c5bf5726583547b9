/*
 * Runs the main menu: on Awake it loads the achievement center and subscribes to the banner and
 * menu controllers, and on Destroy it unsubscribes the same handlers. Each play command sets the
 * selected mode index in the shared gameplay options and loads the play scene; the other commands
 * open the customization scene or the leaderboards. While the ad banner reports its UI as
 * presented, every command handler returns without acting. On Start a stored preference decides
 * whether an interstitial is shown, and that flag is then reset.
 */
using UnityEngine;

public class MainMenuUICoordinator : MonoBehaviour
{
    [SerializeField]
    private string playingScene;
    [SerializeField]
    private string customizationScene;
    [SerializeField]
    private MainMenuUIController controller;
    [SerializeField]
    private AdBannerUIController adBannerController;

    /// <summary>
    /// Set from the banner's presented flag; while true, each command handler returns early.
    /// </summary>
    private bool uiUnresponsive = false;

    public MainMenuUIController Controller
    {
        get
        {
            return controller;
        }
    }
    public AdBannerUIController AdBannerController
    {
        get
        {
            return adBannerController;
        }
    }
    public string PlayingScene
    {
        get
        {
            return playingScene;
        }
    }
    public string CustomizationScene
    {
        get
        {
            return customizationScene;
        }
    }

	public void Awake ()
    {
        AchievementCenter.LoadDefaultCenter();
        BeginListeningToAdBannerEvents();
        BeginListeningToUIEvents();
	}
	public void Start()
	{
		// Any nonzero stored value means show; the key reads as 0 when absent, so no interstitial
		// appears unless something has set it.
		bool shouldShowInterstitial = PlayerPrefs.GetInt("DISPLAY_INTERSTITIAL", 0) != 0;
		if(shouldShowInterstitial)
		{
			AdvertisementBinding.ShowInterstitial();
			AdvertisementBinding.CacheInterstitial();
		}
		// Cleared on every Start, so a set flag triggers at most one interstitial per menu load.
		PlayerPrefs.SetInt("DISPLAY_INTERSTITIAL", 0);
	}

    public void OnDestroy()
    {
        EndListeningToAdBannerEvents();
        EndListeningToUIEvents();
    }

    private void BeginListeningToAdBannerEvents()
    {
        // Without an assigned banner controller no subscription is made, and uiUnresponsive stays
        // false.
        if(AdBannerController == null) { return; }

        AdBannerController.UIPresented += AdBannerControllerUIPresented;
    }

    /// <summary>
    /// A presented value of true blocks the menu commands, and false re-enables them.
    /// </summary>
    public void AdBannerControllerUIPresented(AdBannerUIController controller, bool presented)
    {
        uiUnresponsive = presented;
    }

    private void EndListeningToAdBannerEvents()
    {
        if(AdBannerController == null) { return; }

        AdBannerController.UIPresented -= AdBannerControllerUIPresented;
    }

    private void BeginListeningToUIEvents()
    {
        if(Controller == null) { return; }

        Controller.CommitQuickSniperPlay += ControllerCommitQuickSniperPlay;
        Controller.CommitPrecisionSniperPlay += ControllerCommitPrecisionSniperPlay;
        Controller.CommitShatterSniperPlay += ControllerCommitShatterSniperPlay;
        Controller.CommitUltimateSniperPlay += ControllerCommitUltimateSniperPlay;
        Controller.CommitAchievementSelection += ControllerCommitAchievementSelection;
        Controller.CommitCustomizationSelection += ControllerCommitCustomizationSelection;

    }

    public void ControllerCommitQuickSniperPlay(MainMenuUIController obj)
    {
        if(uiUnresponsive) { return; }

        FlurryBinding.logEvent("Starting QuickSniper Match");
        // Each play command writes its own index, 0 to 3, into the shared options before the scene
        // load.
        GameplayOptions.SharedOptions.SelectedModeIndex = 0;
        Application.LoadLevel(PlayingScene);
    }
    public void ControllerCommitPrecisionSniperPlay(MainMenuUIController obj)
    {
        if(uiUnresponsive) { return; }

        GameplayOptions.SharedOptions.SelectedModeIndex = 1;
        Application.LoadLevel(PlayingScene);
    }
    public void ControllerCommitShatterSniperPlay(MainMenuUIController obj)
    {
        if(uiUnresponsive) { return; }

        GameplayOptions.SharedOptions.SelectedModeIndex = 2;
        Application.LoadLevel(PlayingScene);
    }
    public void ControllerCommitUltimateSniperPlay(MainMenuUIController obj)
    {
        if(uiUnresponsive) { return; }

        GameplayOptions.SharedOptions.SelectedModeIndex = 3;
        Application.LoadLevel(PlayingScene);
    }
    public void ControllerCommitCustomizationSelection(MainMenuUIController obj)
    {
        if(uiUnresponsive) { return; }

        Application.LoadLevel(CustomizationScene);
    }
    public void ControllerCommitAchievementSelection(MainMenuUIController obj)
    {
        if(uiUnresponsive) { return; }

        FlurryBinding.logEvent("Open Leaderboards View");

        // Leaderboards open only for a signed-in player; otherwise an info alert asks the player
        // to log in.
        if(PlayGameServices.isSignedIn())
        {
            PlayGameServices.showLeaderboards();
        }else
        {
            NativeToolkitManager.SharedManager.ShowInfoAlertView("Flick Lacrosse LITE", "Oops! Login with your Google+ credentials to view the online leaderboards!");
        }

    }

    private void EndListeningToUIEvents()
    {
        if(Controller == null) { return; }

        // These lines must mirror the subscriptions above one for one, so no handler stays
        // attached to a controller that outlives this object.
        Controller.CommitQuickSniperPlay -= ControllerCommitQuickSniperPlay;
        Controller.CommitPrecisionSniperPlay -= ControllerCommitPrecisionSniperPlay;
        Controller.CommitShatterSniperPlay -= ControllerCommitShatterSniperPlay;
        Controller.CommitUltimateSniperPlay -= ControllerCommitUltimateSniperPlay;
        Controller.CommitAchievementSelection -= ControllerCommitAchievementSelection;
        Controller.CommitCustomizationSelection -= ControllerCommitCustomizationSelection;
    }
}
