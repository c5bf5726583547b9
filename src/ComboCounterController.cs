/*
 * Shows a combo count in a label and a circular progress gauge made of a left half sprite, a right
 * half sprite and an empty-gauge sprite. Setting Count or SequenceProgress only flags a redraw,
 * and the next Update writes the label and rebuilds the gauge. The gauge redraw first picks which
 * sprites are visible from the progress, then rotates the right or the empty sprite, whichever is
 * active, to the matching angle.
 */
using UnityEngine;

[RequireComponent(typeof(UITweener))]
public class ComboCounterController : MonoBehaviour {

    // Members
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private string labelFormat;

    [SerializeField]
    private UITweener counterTweener;

    [SerializeField]
    private UISprite fullGaugeSpriteLeft;
    [SerializeField]
    private UISprite fullGaugeSpriteRight;
    [SerializeField]
    private UISprite emptyGaugeSprite;

    private int count;
    private float sequenceProgress;
    private bool needsRefresh;

    public UILabel Label
    {
        get
        {
            return label;
        }
    }

    public string LabelFormat
    {
        get
        {
            return labelFormat;
        }
    }

    public UITweener CounterTweener
    {
        get
        {
            return counterTweener;
        }
    }

    public UITweener AppearanceTweener
    {
        get
        {
            // Looks up the UITweener on each access; RequireComponent ensures one is on this
            // object.
            return GetComponent<UITweener>();
        }
    }

    public int Count
    {
        get
        {
            return count;
        }
        set
        {
            count = value;
            SetNeedsRefresh();
        }
    }

    public float SequenceProgress
    {
        get
        {
            return sequenceProgress;
        }
        set
        {
            // Clamping keeps progress in 0..1 so the gauge rotations stay within one turn, e.g.
            // 1.4 is stored as 1.
            sequenceProgress = Mathf.Clamp01(value);
            SetNeedsRefresh();
        }
    }

    public void Update()
    {
        Refresh();
    }

    public void SetNeedsRefresh()
    {
        needsRefresh = true;
    }

    private void Refresh()
    {
        if (!needsRefresh)
        {
            return;
        }

        // LabelFormat is a composite format string with Count as argument {0}, e.g. "x{0}" with 12
        // gives "x12"; a placeholder index above 0 makes string.Format throw FormatException.
        Label.text = string.Format(LabelFormat, Count);
        RefreshGauge();
    }

    private void RefreshGauge()
    {
        // Below half progress the right half stays hidden and the rotated empty sprite covers part
        // of the left half; from half up the right half is shown and rotated instead.
        bool showingFullRightGauge = SequenceProgress >= 0.5f;

        fullGaugeSpriteLeft.gameObject.SetActive(true);
        fullGaugeSpriteRight.gameObject.SetActive(showingFullRightGauge);
        emptyGaugeSprite.gameObject.SetActive(!showingFullRightGauge);

        UpdateFullGaugeSprite();
        UpdateEmptyGaugeSprite();
    }

    private void UpdateFullGaugeSprite()
    {
        // Activity was set just before in RefreshGauge, so this skips rotating a sprite that is
        // not shown, including when a parent is inactive.
        if (!fullGaugeSpriteRight.gameObject.activeInHierarchy)
        {
            return;
        }

        // Progress 0.5 gives 0 degrees, 0.75 gives 90 and 1 gives 180.
        float rotationZ = 180.0f - (1.0f - SequenceProgress) * 360.0f;
        fullGaugeSpriteRight.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rotationZ);
    }

    private void UpdateEmptyGaugeSprite()
    {
        if (!emptyGaugeSprite.gameObject.activeInHierarchy)
        {
            return;
        }

        // Progress 0 gives -360 (a full turn), 0.25 gives -270 and 0.49 about -183.6.
        float rotationZ = (SequenceProgress - 1.0f) * 360.0f;
        emptyGaugeSprite.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rotationZ);
    }
}
