/*
 * A page dot that switches between a default and a selected sprite. Setting Selected flags a
 * refresh; the next Update shows the matching sprite and clears the flag.
 */
using UnityEngine;

public class PageIndicatorDotController : MonoBehaviour {
    
    // Members
    [SerializeField]
    private UISprite defaultSprite;

    [SerializeField]
    private UISprite selectedSprite;
    
    private bool selected;
    private bool needsRefresh;
    
    public UISprite DefaultSprite
    {
        get
        {
            return defaultSprite;
        }
    }

    public UISprite SelectedSprite
    {
        get
        {
            return selectedSprite;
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
        // Exactly one of the two sprites is active after a refresh.
        DefaultSprite.gameObject.SetActive(!Selected);
        SelectedSprite.gameObject.SetActive(Selected);

        needsRefresh = false;
    }
}
