/*
 * Shows a rotating ad banner. On Awake it fills the default texture from the shared ad
 * controller's default config and pairs a current and a previous texture. After PresentationDelay
 * it calls Present, which plays the presentation tweeners and raises UIPresented. Present then
 * schedules SwitchAds, which advances the shared controller to its next config, moves the shown
 * texture into the previous slot, tweens both textures and reschedules itself every SwitchInterval
 * until Dismiss cancels it. Invoke and CancelInvoke find Present and SwitchAds by their string
 * names, so renaming either method silently stops the timers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdBannerUIController : MonoBehaviour
{
    [SerializeField] private UITexture defaultAdTexture;

    [SerializeField] private float presentationDelay;

    [SerializeField] private List<UITweener> presentationTweeners;

    [SerializeField] private UITexture currentAdTexture;

    [SerializeField] private UITexture previousAdTexture;

    /// <summary>
    /// Seconds each ad stays up before SwitchAds moves to the next config.
    /// </summary>
    [SerializeField] private float switchInterval;

    [SerializeField] private UITexture messagePlainText;

    [SerializeField] private UITexture messageIcons;

    public UITexture DefaultAdTexture
    {
        get { return defaultAdTexture; }
    }

    public float PresentationDelay
    {
        get { return presentationDelay; }
    }

    public List<UITweener> PresentationTweeners
    {
        get { return presentationTweeners; }
    }

    public UITexture CurrentAdTexture
    {
        get { return currentAdTexture; }
    }

    public UITexture PreviousAdTexture
    {
        get { return previousAdTexture; }
    }

    public float SwitchInterval
    {
        get { return switchInterval; }
    }

    public event Action<AdBannerUIController, bool> UIPresented;

    public void Awake()
    {
        DelayPresentation();

        if (DefaultAdTexture != null)
        {
            DefaultAdTexture.mainTexture = AdController.SharedController.DefaultConfig.AdTexture;
        }

        // On iPhone the plain-text message is shown and the icon message hidden; every other
        // platform gets the reverse.
        bool isIPhone = Application.platform == RuntimePlatform.IPhonePlayer;
        if (messagePlainText != null)
        {
            messagePlainText.gameObject.SetActive(isIPhone);
        }

        if (messageIcons != null)
        {
            messageIcons.gameObject.SetActive(!isIPhone);
        }
    }

    private void DelayPresentation()
    {
        // Without both textures there is nothing to rotate, so neither Present nor the switching
        // loop gets scheduled from here.
        if (CurrentAdTexture == null || PreviousAdTexture == null)
        {
            return;
        }

        foreach (UITweener tweener in PresentationTweeners)
        {
            tweener.enabled = false;
        }

        AdController adController = AdController.SharedController;
        PreviousAdTexture.mainTexture = CurrentAdTexture.mainTexture;
        CurrentAdTexture.mainTexture = adController.CurrentConfig.AdTexture;
        SetupTextures();
        Invoke("Present", PresentationDelay);
    }

    private void SetupTextures(bool animated = false)
    {
        SetupTexture(PreviousAdTexture, false, animated);
        SetupTexture(CurrentAdTexture, true, animated);
    }

    private void SetupTexture(UITexture texture, bool current, bool animated)
    {
        UITweener tweener = texture.GetComponent<UITweener>();
        if (animated)
        {
            tweener.Reset();
            tweener.Play(current);
        }

        // The XOR picks the starting alpha. Unanimated, the current texture is opaque and the
        // previous one transparent. Animated, the current texture starts transparent and the
        // previous one opaque, and its tweener, played forward on current and backward on
        // previous, moves each from there.
        texture.color = (current ^ animated) ? Color.white : new Color(1f, 1f, 1f, 0f);
        // Disabling the tweener when not animating keeps it from overriding the color just set.
        tweener.enabled = animated;
    }

    public void Present()
    {
        AnimateTweenersAndNotify(true);
        // Cancelling first ensures only one switching loop is pending even if Present is called
        // again.
        CancelInvoke("SwitchAds");
        Invoke("SwitchAds", SwitchInterval);
    }

    private void AnimateTweenersAndNotify(bool presented)
    {
        foreach (UITweener tweener in PresentationTweeners)
        {
            tweener.enabled = true;
            tweener.Play(presented);
        }

        EventUtilities.Notify(UIPresented, this, presented);
    }

    public void SwitchAds()
    {
        AdController adController = AdController.SharedController;
        // The config advances before the textures move, so CurrentConfig on the next line is
        // already the new ad.
        adController.MoveNextConfig();
        PreviousAdTexture.mainTexture = CurrentAdTexture.mainTexture;
        CurrentAdTexture.mainTexture = adController.CurrentConfig.AdTexture;
        SetupTextures(true);
        Invoke("SwitchAds", SwitchInterval);
    }

    public void Dismiss()
    {
        AnimateTweenersAndNotify(false);
        CancelInvoke("SwitchAds");
    }

    public void DismissButtonWasPressed(UIAction action)
    {
        Dismiss();
    }

    public void AdBannerWasPressed(UIAction action)
    {
        FlurryBinding.logEvent("AdBanner Pressed");
        AdController adController = AdController.SharedController;
        adController.VisitUrl(adController.CurrentConfig);
    }

    public void DefaultAdBannerWasPressed(UIAction action)
    {
        AdController.SharedController.VisitDefaultUrl();
    }
}
