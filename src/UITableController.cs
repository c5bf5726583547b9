/*
 * A generic base for a horizontal table: it builds one cell per NumberOfCells from a prefab under
 * a UIGrid, tracks the selected index and slides the grid so the selected cell sits at the origin.
 * Subclasses supply the count and fill cells through the hooks BeganReloadingData, SetupCell,
 * UpdateSelectedCell, EndedReloadingData and GridBeganMoving. Each Update compares the grid's x
 * with the target for the selection and either snaps it or starts the MovementController toward
 * it. In that case selection visuals are reapplied when the movement ends. Start subscribes,
 * builds the cells, snaps into place and then enables tweened movement.
 */
using System;

using UnityEngine;

[RequireComponent(typeof(MovementController))]
[RequireComponent(typeof(UIGrid))]
public class UITableController<TableCellType> : MonoBehaviour where TableCellType : Component {

    // Members
    [SerializeField]
    private TableCellType cellPrefab;

    [SerializeField]
    private PageIndicatorController pageIndicator;

    /// <summary>
    /// When true the grid is never repositioned to follow the selection.
    /// </summary>
    [SerializeField]
    private bool centerOnSelectedCellDisabled;

    private ChildComponentList<TableCellType> cells;

    private int selectedIndex;
    /// <summary>
    /// The selection at the last grid move, so subclasses can tell which cell was left.
    /// </summary>
    private int previousSelectedIndex;

    public event Action SelectedIndexChanged;

    public TableCellType CellPrefab
    {
        get
        {
            return cellPrefab;
        }
    }
        
    public PageIndicatorController PageIndicator
    {
        get
        {
            return pageIndicator;
        }
    }

    public bool CenterOnSelectedCellDisabled
    {
        get
        {
            return centerOnSelectedCellDisabled;
        }
    }

    public MovementController MovementController
    {
        get
        {
            return GetComponent<MovementController>();
        }
    }

    public UIGrid Grid
    {
        get
        {
            return GetComponent<UIGrid>();
        }
    }

    private ChildComponentList<TableCellType> Cells
    {
        get
        {
            if (cells == null)
            {
                // Built over the grid's children on first use.
                cells = new ChildComponentList<TableCellType>(Grid.gameObject, true);
            }
            
            return cells;
        }
    }

    public int SelectedIndex
    {
        get
        {
            return selectedIndex;
        }
        set
        {
            selectedIndex = value;
            UpdateSelectedCell();
            // The setter does not compare values, so assigning the same index still refreshes the
            // cells and raises SelectedIndexChanged.
            EventUtilities.Notify(SelectedIndexChanged);
        }
    }

    public int PreviousSelectedIndex
    {
        get
        {
            return previousSelectedIndex;
        }
    }

    public virtual int NumberOfCells
    {
        get
        {
            return 0;
        }
    }

    public bool IsGridMovementEnabled { get; set; }
    
    public virtual void Start()
    {
        BeginListeningToMovementEvents();

        ReloadData();
        // The first placement snaps instead of tweening; movement is enabled only after it.
        UpdateGridPosition(forceInstant: true);
        IsGridMovementEnabled = true;
    }

    public virtual void OnDestroy()
    {
        EndListeningToMovementEvents();
    }

    public virtual void Update()
    {
        UpdateGridPosition();
    }
    
    public void ReloadData()
    {
        BeganReloadingData();
        
        // Destroy all cells
        foreach (var cell in Cells)
        {
            // Destroy takes effect only at frame end, so the cell is unparented first to take it
            // out of the grid before the new cells are laid out.
            cell.transform.parent = null;
            Destroy(cell.gameObject);
        }
        
        Cells.SetNeedsRefresh();
        
        // Create cells
        for (int i = 0; i < NumberOfCells; ++i)
        {
            var cellObject = NGUITools.AddChild(Grid.gameObject, CellPrefab.gameObject);
            // E.g. cell 4 is named "04 Cell".
            cellObject.name = i.ToString("D2") + " Cell";
            
            var cellController = cellObject.GetComponent<TableCellType>();
            // A prefab without a TableCellType component still yields a child object, but it is
            // not set up.
            if (cellController == null)
            {
                continue;
            }
            
            SetupCell(cellController, i);
        }

        if (PageIndicator != null)
        {
            // One page dot per cell.
            PageIndicator.NumberOfPages = NumberOfCells;
        }

        UpdateSelectedCell();
        
        // Allowing as many per line as there are cells keeps all cells in one row.
        Grid.maxPerLine = NumberOfCells;
        Grid.Reposition();
        
        EndedReloadingData();
    }
    
    public virtual void BeganReloadingData()
    {
    }
    
    public virtual void SetupCell(TableCellType cellController, int index)
    {
    }

    public virtual void UpdateSelectedCell()
    {
        int index = 0;
        foreach (var cell in Cells)
        {
            // Cells are matched to the selection by their order among the grid's children.
            bool selected = (index == SelectedIndex);

            UpdateSelectedCell(cell, index, selected);
            ++index;
        }

        if (PageIndicator != null)
        {
            PageIndicator.SelectedPageIndex = SelectedIndex;
        }
    }

    public virtual void UpdateSelectedCell(TableCellType cellController, int index, bool selected)
    {
    }

    public virtual void EndedReloadingData()
    {
    }

    private void UpdateGridPosition(bool forceInstant = false)
    {
        if (CenterOnSelectedCellDisabled)
        {
            return;
        }

        bool moveUsingTween = IsGridMovementEnabled && !forceInstant;
        // E.g. selection 2 with cellWidth 300 gives -600, putting cell 2 at the parent's origin.
        float gridPositionX = -SelectedIndex * Grid.cellWidth;

        // Skips when a tween is already running, so it is not restarted each frame, or when the
        // grid is already at the target.
        if ((moveUsingTween && MovementController.MovementStarted) || Mathf.Approximately(Grid.transform.localPosition.x, gridPositionX))
        {
            return;
        }

        // A tweened move sets the MovementController's target; an instant one moves the grid
        // itself.
        Transform movedTransform = moveUsingTween ? MovementController.ToTransform : Grid.transform;
        movedTransform.localPosition = new Vector3(gridPositionX, Grid.transform.localPosition.y, Grid.transform.localPosition.z);
        
        if (moveUsingTween)
        {
            MovementController.BeginMoving();
            GridBeganMoving();
        }
        else
        {
            // An instant move applies selection visuals now; a tweened one gets them when
            // MovementEnded fires.
            UpdateSelectedCell();
        }

        // Recorded after GridBeganMoving, so that hook still sees the index being left, e.g.
        // moving from 1 to 3 it sees SelectedIndex 3 and PreviousSelectedIndex 1.
        previousSelectedIndex = SelectedIndex;
    }

    public virtual void GridBeganMoving()
    {
    }

    private void BeginListeningToMovementEvents()
    {
        // Without a MovementController nothing is subscribed, and the matching unsubscribe checks
        // the same.
        if (MovementController == null)
        {
            return;
        }
        
        MovementController.MovementEnded += MovementControllerMovementEnded;
    }
    
    public void MovementControllerMovementEnded(MovementController obj)
    {
        UpdateSelectedCell();
    }

    private void EndListeningToMovementEvents()
    {
        if (MovementController == null)
        {
            return;
        }
        
        MovementController.MovementEnded -= MovementControllerMovementEnded;
    }
}
