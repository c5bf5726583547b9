/*
 * Tweens the UISprite on the same object from fromAmount to toAmount as the UITweener base reports
 * progress, and does nothing without one.
 */
using UnityEngine;

public class TweenSpriteFillAmount : UITweener
{
    [SerializeField] float fromAmount;
    [SerializeField] float toAmount;

    UISprite Sprite
    {
        get
        {
            return GetComponent<UISprite>();
        }
    }

    public float FillAmount
    {
        get
        {
            return Sprite == null ? 0 : Sprite.fillAmount;
        }
        set
        {
            if (Sprite == null)
            {
                return;
            }

            Sprite.fillAmount = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Mathf.Lerp clamps factor to 0..1, so from 0.2 to 1 at factor 0.5 gives 0.6.
        FillAmount = Mathf.Lerp(fromAmount, toAmount, factor);
    }
}
