/*
 * A row of page dots for a paged table. Setting NumberOfPages flags a rebuild; the next Update
 * destroys the existing dots, creates one from the prefab per page, lays them out in one centered
 * row and applies the selection. Setting SelectedPageIndex marks the dots at once, and each dot
 * then redraws itself on its own Update. The dot list is built over the grid's children on first
 * use.
 */
using UnityEngine;

public class PageIndicatorController : MonoBehaviour {

    // Members
    [SerializeField]
    private PageIndicatorDotController dotControllerPrefab;

    [SerializeField]
    private UIGrid grid;

    private int numberOfPages;
    private int selectedPageIndex;
    private bool needsRefresh;

    private ChildComponentList<PageIndicatorDotController> dots;
    
    // Member properties
    public PageIndicatorDotController DotControllerPrefab
    {
        get
        {
            return dotControllerPrefab;
        }
    }

    private UIGrid Grid
    {
        get
        {
            return grid;
        }
    }

    public int NumberOfPages
    {
        get
        {
            return numberOfPages;
        }
        set
        {
            numberOfPages = value;
            SetNeedsRefresh();
        }
    }

    public int SelectedPageIndex
    {
        get
        {
            return selectedPageIndex;
        }
        set
        {
            selectedPageIndex = value;
            RefreshSelectedPage();
        }
    }
    
    private ChildComponentList<PageIndicatorDotController> Dots
    {
        get
        {
            if (dots == null)
            {
                dots = new ChildComponentList<PageIndicatorDotController>(Grid.gameObject, true);
            }
            
            return dots;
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
        // Destroy all dots
        foreach (var dot in Dots)
        {
            // Destroy takes effect only at frame end, so the dot is unparented first to drop it
            // from the grid's children before the new dots are laid out.
            dot.transform.parent = null;
            Destroy(dot.gameObject);
        }
        
        // Flags the cached dot list after the grid's children changed.
        Dots.SetNeedsRefresh();
        
        // Create dots
        for (int i = 0; i < NumberOfPages; ++i)
        {
            var dotObject = NGUITools.AddChild(Grid.gameObject, DotControllerPrefab.gameObject);
            // D2 pads to two digits, e.g. page 3 is named "03 Page Indicator Dot".
            dotObject.name = i.ToString("D2") + " Page Indicator Dot";

            var dotController = dotObject.GetComponent<PageIndicatorDotController>();
            if (dotController == null)
            {
                continue;
            }

            // The new dot is given the prefab's scale.
            dotController.transform.localScale = DotControllerPrefab.transform.localScale;
        }
        
        // Reposition grid
        Grid.maxPerLine = NumberOfPages;
        // maxPerLine was set to the page count just above, so all dots fall in one row.
        Grid.Reposition();
        // Shifts left by half the row width to center it, e.g. 5 pages of width 20 gives -40,
        // placing the dots from -40 to +40.
        Grid.transform.localPosition = new Vector3(-Grid.cellWidth * (NumberOfPages - 1) * 0.5f, 0.0f, 0.0f);

        RefreshSelectedPage();

        needsRefresh = false;
    }

    private void RefreshSelectedPage()
    {
        int index = 0;
        foreach (var dot in Dots)
        {
            // An index outside the dot range leaves every dot unselected.
            dot.Selected = (index == SelectedPageIndex);
            ++index;
        }
    }
}
