/*
 * Turns main menu button presses into events for the rest of the game. A mode button's first press
 * expands its description by playing its tweeners forward. A second press on that same button
 * raises its play event. The customization and achievement buttons raise their events at once.
 * While the component is enabled, the hardware back key opens a quit confirmation alert. Start
 * fills the four mode buttons from gameplay mode configs 0 to 3.
 */
using UnityEngine;

/*
 * Intercepts UI events and notifies the rest of the game
 */
public class MainMenuUIController : MonoBehaviour
{
	#region events
	public event System.Action<MainMenuUIController> CommitQuickSniperPlay, CommitPrecisionSniperPlay, CommitShatterSniperPlay, CommitUltimateSniperPlay;
	public event System.Action<MainMenuUIController> CommitAchievementSelection, CommitCustomizationSelection;
	#endregion

	#region variables
	[SerializeField]
	private ModeButtonController quickSniperButton;
	
	[SerializeField]
	private ModeButtonController precisionSniperButton;
	
	[SerializeField]
	private ModeButtonController shatterSniperButton;
	
	[SerializeField]
	private ModeButtonController ultimateSniperButton;
	
	/// <summary>
	/// The mode button whose description is expanded; it becomes null after a press on a non-mode
	/// button.
	/// </summary>
	private ModeButtonController selectedButtonController;
	#endregion

	#region properties
	public ModeButtonController QuickSniperButton
	{
		get { return quickSniperButton; }
	}
	
	public ModeButtonController PrecisionSniperButton
	{
		get { return precisionSniperButton; }
	}
	
	public ModeButtonController ShatterSniperButton
	{
		get { return shatterSniperButton; }
	}
	
	public ModeButtonController UltimateSniperButton
	{
		get { return ultimateSniperButton; }
	}
	#endregion

	#region methods
	public void Start()
	{
		SetupModeButtons();
	}
	
	public void OnEnable()
	{
		if(NativeToolkitManager.SharedManager != null)
			NativeToolkitManager.SharedManager.KeyBackPressed += (KeyBackPressedEvent);
	}
	
	public void OnDisable()
	{
		if(NativeToolkitManager.SharedManager != null)
			NativeToolkitManager.SharedManager.KeyBackPressed -= (KeyBackPressedEvent);
	}
	
	/// <summary>
	/// Subscribes to the alert click just before showing the alert; AlertButtonClickedEvent removes
	/// itself after one click.
	/// </summary>
	private void KeyBackPressedEvent()
	{
		if(NativeToolkitManager.SharedManager != null)
		{
			NativeToolkitManager.SharedManager.AlertButtonClicked += (AlertButtonClickedEvent);
			NativeToolkitManager.SharedManager.ShowQuestionAlertView("Flick Lacrosse LITE", "Quit the game.\nAre you sure?");
		}
	}
	
	private void AlertButtonClickedEvent(string buttonIndex)
	{
		Debug.Log("AlertButtonClickedEvent: buttonIndex = " + buttonIndex);
		// Only the button reported as index "1" quits; any other index leaves the game running.
		if(buttonIndex == "1")
		{
			Application.Quit();
		}
		NativeToolkitManager.SharedManager.AlertButtonClicked -= (AlertButtonClickedEvent);
	}
	
	private void SetupModeButtons()
	{
		GameplayConfig gameplayConfig = GameplayConfig.SharedConfig;
		SetupModeButton(QuickSniperButton, gameplayConfig.GetModeConfig(0));
		SetupModeButton(PrecisionSniperButton, gameplayConfig.GetModeConfig(1));
		SetupModeButton(ShatterSniperButton, gameplayConfig.GetModeConfig(2));
		SetupModeButton(UltimateSniperButton, gameplayConfig.GetModeConfig(3));
	}
	
	private void SetupModeButton(ModeButtonController button, GameplayModeConfig modeConfig)
	{
		// Skips buttons that have no title label or no mode config.
		if (button == null || button.TitleLabel == null || modeConfig == null)
		{
			return;
		}
		
		button.TitleLabel.text = modeConfig.ModeName;
		button.DescriptionLabel.text = modeConfig.ModeShortDescription;
		
		// Collapses every mode button, so the menu starts with no description expanded.
		SetButtonsActive(false);
	}
	
	public void QuickSniperButtonPressed()
	{
		NotifyEvent(CommitQuickSniperPlay, this, QuickSniperButton);
	}
	
	private void NotifyEvent<ArgType>(System.Action<ArgType> action, ArgType arg, ModeButtonController buttonController = null)
	{
		// Notifies on a non-mode press, on a second press of the already selected mode button, or
		// for a button without a description background. E.g. the first press of the quick button
		// only expands it, and pressing it again raises CommitQuickSniperPlay.
		bool shouldNotify = buttonController == null || buttonController == selectedButtonController || buttonController.DescriptionBackgroundSprite == null;
		
		// The pressed button becomes the selected one, so pressing a different mode button moves
		// the expansion to it.
		selectedButtonController = buttonController;
		
		// Collapses all buttons, then expands only the pressed one; for a null button nothing is
		// expanded.
		SetButtonsActive(false);
		SetButtonActive(buttonController, true);
		
		if (shouldNotify && action != null)
		{
			action(arg);
		}
	}
	
	private void SetButtonsActive(bool active)
	{
		SetButtonActive(QuickSniperButton, active);
		SetButtonActive(PrecisionSniperButton, active);
		SetButtonActive(ShatterSniperButton, active);
		SetButtonActive(UltimateSniperButton, active);
	}
	
	private void SetButtonActive(ModeButtonController buttonController, bool active)
	{
		if (buttonController == null)
		{
			return;
		}
		
		PlayTweener(buttonController.DescriptionBackgroundSprite, active);
		PlayTweener(buttonController.DescriptionLabel, active);
		PlayTweener(buttonController.PlaySprite, active);
	}
	
	private void PlayTweener(Component component, bool forward)
	{
		if (component == null)
		{
			return;
		}
		
		// Plays the UITweener found on the component's object, forward to show and backward to
		// hide; components without one are skipped.
		UITweener tweener = component.GetComponent<UITweener>();
		
		if (tweener == null)
		{
			return;
		}
		
		tweener.Play(forward);
	}
	
	public void PrecisionSniperButtonPressed()
	{
		NotifyEvent(CommitPrecisionSniperPlay, this, PrecisionSniperButton);
	}

	public void ShatterSniperButtonPressed()
	{
		NotifyEvent(CommitShatterSniperPlay, this, ShatterSniperButton);
	}
	
	public void UltimateSniperButtonPressed()
	{
		NotifyEvent(CommitUltimateSniperPlay, this, UltimateSniperButton);
	}
	
	public void CustomizationButtonPressed()
	{
		NotifyEvent(CommitCustomizationSelection, this);
	}

	public void AchievementButtonPressed()
	{
		NotifyEvent(CommitAchievementSelection, this);
	}
	
	public void DefaultPromoAppIconWasPressed()
	{
		FlurryBinding.logEvent("Promo Button Pressed");
		
		// Opens the promo URL for the current runtime platform after logging an analytics event.
		PromoAppController.SharedController.VisitUrlForPlatform(Application.platform);
	}
	#endregion
}
