using UnityEngine;

// This class is very similar in concept to DifficultyTableController. We reuse DifficultyTableCellController
// because the cells need a label whose look changes via UILabel.effectStyle.
public class CustomizationItemTableController : UITableController<DifficultyTableCellController> {

    // Members
    private CustomizationCategory category;

    /// <summary>
    /// Assigning a category rebuilds every cell immediately.
    /// </summary>
    public CustomizationCategory Category
    {
        get
        {
            return category;
        }
        set
        {
            category = value;
            ReloadData();
        }
    }

    public override int NumberOfCells
    {
        get
        {
            // Without a category, the base count of zero applies, so the table is empty.
            if (Category == null)
            {
                return base.NumberOfCells;
            }

            return Category.Items.Count;
        }
    }

    public override void SetupCell(DifficultyTableCellController cellController, int index)
    {
        if (Category == null)
        {
            return;
        }

        cellController.Label.text = Category.Items[index].ItemName;
        // This restores the prefab scale, so the cell's size does not depend on the scale it
        // receives when added as a child.
        cellController.transform.localScale = CellPrefab.transform.localScale;
    }

    public override void UpdateSelectedCell(DifficultyTableCellController cellController, int index, bool selected)
    {
        cellController.Selected = selected;
    }
}
