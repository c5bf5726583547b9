/*
 * Runs the game over screen. When gameplay reports that the outro began, it shows the UI and fills
 * in the mode title. It then steps through the outro categories in enum order, three seconds
 * apart, and each step writes a caption and a value into the first two labels. While the banner ad
 * UI is presented, the retry and main menu buttons are ignored; otherwise they restart gameplay or
 * load the main menu. All listeners are attached in Awake and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

/* The coordinator for the game over ui
 * 
 */
public class GameOverUICoordinator : MonoBehaviour
{
	#region states
	/// <summary>
	/// Declaration order matters, because AnimateNextOutroStep advances by incrementing the enum
	/// value.
	/// </summary>
	public enum OutroAnimationCategory
	{
		Score,
		CoinsEarned,
		CoinsTotal,
		WrapUp
	}
	#endregion

	#region variables
	[SerializeField]
	private GameplayController gameplayController;
	
	[SerializeField]
	private PointChallengeController pointChallengeController;

	[SerializeField]
	private GameOverUIController uiController;
	
	[SerializeField]
	private bool skipCoinOutroAnimations;
	
	[SerializeField]
	private AdBannerUIController adBannerController;
	
	/// <summary>
	/// True while the banner ad UI is presented.
	/// </summary>
	private bool uiUnresponsive;

	private OutroAnimationCategory currentOutroAnimationCategory;
	
	private Dictionary<OutroAnimationCategory, System.Action> animateOutroHandlers;
	#endregion

	#region properties
	public GameplayController GameplayController
	{
		get { return gameplayController; }
	}
	
	public PointChallengeController PointChallengeController
	{
		get { return pointChallengeController; }
	}
	
	public GameOverUIController UIController
	{
		get { return uiController; }
	}
	
	public bool SkipCoinOutroAnimations
	{
		get { return skipCoinOutroAnimations; }
	}
	
	public AdBannerUIController AdBannerController
	{
		get { return adBannerController; }
	}
	
	public bool UIEnabled
	{
		get
		{
			return UIController != null && UIController.gameObject.activeInHierarchy;
		}
		
		set
		{
			if (UIController == null)
			{
				return;
			}
			
			// Refreshes the highscore marker from the gameplay mode each time the UI is shown or
			// hidden, so GameplayController must be assigned whenever UIController is.
			UIController.NewHighscoreEnabled(GameplayController.GameplayMode.NewHighscore);
			UIController.gameObject.SetActive(value);
		}
	}
	
	private Dictionary<OutroAnimationCategory, System.Action> AnimateOutroHandlers
	{
		get
		{
			// Built on first use, mapping each outro category to the method that draws it.
			if (animateOutroHandlers == null)
			{
				animateOutroHandlers = new Dictionary<OutroAnimationCategory, System.Action>();
				animateOutroHandlers[OutroAnimationCategory.Score] = AnimateScoreOutro;
				animateOutroHandlers[OutroAnimationCategory.CoinsEarned] = AnimateCoinsEarnedOutro;
				animateOutroHandlers[OutroAnimationCategory.CoinsTotal] = AnimateCoinsTotalOutro;
				animateOutroHandlers[OutroAnimationCategory.WrapUp] = AnimateWrapUpOutro;
			}
			
			return animateOutroHandlers;
		}
	}
	#endregion
	
	#region methods

	#region callbacks

	#region monobehavior-callbacks
	public void Awake()
	{
		// Hidden until the outro begins.
		UIEnabled = false;
		
		BeginListeningToGameplayEvents();
		BeginListeningToAdBannerEvents();
		BeginListeningToUIEvents();
	}
	
	public void OnDestroy()
	{
		EndListeningToGameplayEvents();
		EndListeningToAdBannerEvents();
		EndListeningToUIEvents();
	}

	private void BeginListeningToGameplayEvents()
	{
		if (GameplayController == null)
		{
			return;
		}
		
		GameplayController.OutroBegan += GameplayControllerOutroBegan;
	}

	public void GameplayControllerOutroBegan (GameplayController obj)
	{
		// Setup the ui
		UIEnabled = true;
		
		if (UIController.ModeTitleLabel != null)
		{
			UIController.ModeTitleLabel.text = GameplayController.GameplayMode.Title;
		}
		
		// Animate the outro
		currentOutroAnimationCategory = OutroAnimationCategory.Score;
		
		// Always restarts the sequence at Score.
		AnimateOutro();
		
		// Setup the banner ad
		if (AdBannerController != null)
		{
			AdBannerController.gameObject.SetActive(true);
		}
		
		// Show and recache the interstitial ad
		AdvertisementBinding.ShowInterstitial();
		AdvertisementBinding.CacheInterstitial();
	}
	
	private void AnimateOutro()
	{
		System.Action animateOutroHandler = AnimateOutroHandlers[currentOutroAnimationCategory];
		animateOutroHandler();
	}
	
	private void AnimateScoreOutro()
	{
		SetupScoreLabels();
		DelayNextOutroStep();
	}

	private void SetupScoreLabels()
	{
		UIController.Labels[0].text = "SCORE";
		
		int scoreTotal = (int)GameplayController.ScoreController.Total;
		// Pads to five digits, e.g. 42 is shown as 00042.
		UIController.Labels[1].text = scoreTotal.ToString("d5");
	}
	
	private void DelayNextOutroStep()
	{
		// With the coin animations skipped, the sequence stops after the score step.
		if (SkipCoinOutroAnimations)
		{
			return;
		}
		
		// Cancelling first leaves only one pending step. The string must match the method name for
		// Invoke to find it.
		CancelInvoke("AnimateNextOutroStep");
		Invoke("AnimateNextOutroStep", 3.0f);
	}
	
	private void AnimateNextOutroStep()
	{
		currentOutroAnimationCategory++;
		AnimateOutro();
	}
	
	private void AnimateCoinsEarnedOutro()
	{
		UIController.Labels[0].text = "COINS EARNED";
		
		// Shows the latest reward rounded to a whole number.
		int coinsEarned = Mathf.RoundToInt(PointChallengeController.LatestCoinReward);
		UIController.Labels[1].text = coinsEarned.ToString();
		
		DelayNextOutroStep();
	}
	
	private void AnimateCoinsTotalOutro()
	{
		UIController.Labels[0].text = "COINS TOTAL";
		
		int coinsTotal = Mathf.RoundToInt(GameplayOptions.SharedOptions.CoinsEarned);
		UIController.Labels[1].text = coinsTotal.ToString();
		
		DelayNextOutroStep();
	}
	
	private void AnimateWrapUpOutro()
	{
		// Returns to the score display and schedules no further step, so the category never
		// advances past WrapUp.
		SetupScoreLabels();
	}
	
	private void EndListeningToGameplayEvents()
	{
		if (GameplayController == null)
		{
			return;
		}

		GameplayController.OutroBegan -= GameplayControllerOutroBegan;
	}
	#endregion
	
	#region ad-banner-callbacks
	private void BeginListeningToAdBannerEvents()
	{
		if (AdBannerController == null)
		{
			return;
		}

		AdBannerController.UIPresented += AdBannerControllerUIPresented;
	}
	
	public void AdBannerControllerUIPresented(AdBannerUIController controller, bool presented)
	{
		uiUnresponsive = presented;
	}
	
	private void EndListeningToAdBannerEvents()
	{
		if (AdBannerController == null)
		{
			return;
		}
		
		AdBannerController.UIPresented -= AdBannerControllerUIPresented;
	}
	#endregion
	
	#region ui-events
	private void BeginListeningToUIEvents()
	{
		if (UIController == null)
		{
			return;
		}
		
		UIController.CommitRetryAction += UIControllerCommitRetryAction;
		UIController.CommitReturnToMainMenuAction += UIControllerCommitReturnToMainMenuAction;
	}
	
	public void UIControllerCommitRetryAction(GameOverUIController obj)
	{
		if (uiUnresponsive)
		{
			return;
		}

		// Logs an analytics event before restarting.
		FlurryBinding.logEvent("Gameover Retry Button Pressed");
		GameplayController.Restart();
	}

	public void UIControllerCommitReturnToMainMenuAction(GameOverUIController obj)
	{
		if (uiUnresponsive)
		{
			return;
		}
		
		GameplayController.LoadMainMenu();
	}
	
	private void EndListeningToUIEvents()
	{
		if (UIController == null)
		{
			return;
		}
		
		UIController.CommitRetryAction -= UIControllerCommitRetryAction;
		UIController.CommitReturnToMainMenuAction -= UIControllerCommitReturnToMainMenuAction;
	}
	#endregion

	#endregion

	#endregion
}
