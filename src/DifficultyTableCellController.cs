/*
 * A table cell whose label shows selection by color and outline. Setting Selected only flags a
 * refresh; the next Update applies the selected color with an outline, or the default color with
 * none, and clears the flag. Refresh is public so a caller can apply the look at once.
 */
using UnityEngine;

public class DifficultyTableCellController : MonoBehaviour {

    // Members
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private Color defaultColor;
    [SerializeField]
    private Color selectedColor;

    private bool selected;
    private bool needsRefresh;

    public UILabel Label
    {
        get
        {
            return label;
        }
    }

    public Color DefaultColor
    {
        get
        {
            return defaultColor;
        }
    }

    private Color SelectedColor
    {
        get
        {
            return selectedColor;
        }
    }

    public bool Selected
    {
        get
        {
            return selected;
        }
        set
        {
            selected = value;
            SetNeedsRefresh();
        }
    }

    public void Update()
    {
        RefreshIfNeeded();
    }

    private void RefreshIfNeeded()
    {
        if (!needsRefresh)
        {
            return;
        }

        Refresh();
    }

    public void SetNeedsRefresh()
    {
        needsRefresh = true;
    }

    public void Refresh()
    {
        // Color and outline switch together on the same flag.
        Label.color = Selected ? SelectedColor : DefaultColor;
        Label.effectStyle = Selected ? UILabel.Effect.Outline : UILabel.Effect.None;

        // Clearing the flag makes later Updates do nothing until Selected is assigned again.
        needsRefresh = false;
    }
}
