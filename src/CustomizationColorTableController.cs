/*
 * Lists the color options of one customization item as table cells. Assigning SelectedItem
 * rebuilds the cells from that item's ColorConfigs, then selects the color index
 * CustomizationController reports for that item. Each cell gets its preview color plus a reference
 * back to this table, so tapping it changes SelectedIndex. After every rebuild the background
 * sprite is stretched to cover all cells.
 */
using UnityEngine;

public class CustomizationColorTableController : UITableController<CustomizationColorTableCell> {

    // Members
    [SerializeField]
    private UISprite backgroundSprite;

    private CustomizationItem selectedItem;

    public UISprite BackgroundSprite
    {
        get
        {
            return backgroundSprite;
        }
    }

    public CustomizationItem SelectedItem
    {
        get
        {
            return selectedItem;
        }
        set
        {
            selectedItem = value;

            ReloadData();
            // Set after ReloadData so the selection indicator is applied to the freshly built
            // cells.
            SelectedIndex = CustomizationController.SharedController.GetItemSelectedColorIndex(selectedItem);
        }
    }

    public override int NumberOfCells
    {
        get
        {
            // A missing item or missing color list gives zero cells, so ReloadData builds none.
            if (SelectedItem == null || SelectedItem.ColorConfigs == null)
            {
                return 0;
            }

            return SelectedItem.ColorConfigs.Count;
        }
    }

    public override void EndedReloadingData()
    {
        if (BackgroundSprite != null)
        {
            // One cell wide and as tall as all cells together, e.g. 4 cells of height 40 make a
            // background 160 tall.
            BackgroundSprite.transform.localScale = new Vector3(Grid.cellWidth, Grid.cellHeight * NumberOfCells, 1.0f);
        }

        base.EndedReloadingData();
    }

    public override void SetupCell(CustomizationColorTableCell cellController, int index)
    {
        if (SelectedItem == null || cellController == null)
        {
            return;
        }

        var colorConfigs = SelectedItem.ColorConfigs;
        // An index past the end maps to the last config, e.g. index 7 with 5 configs uses config
        // 4.
        int cellConfigIndex = Mathf.Clamp(index, 0, colorConfigs.Count - 1);
        var colorConfig = colorConfigs[cellConfigIndex];

        cellController.TableController = this;
        cellController.Index = index;
        cellController.SpriteColor = colorConfig.PreviewColor;
    }

    public override void UpdateSelectedCell(CustomizationColorTableCell cellController, int index, bool selected)
    {
        if (cellController == null)
        {
            return;
        }

        // Only the selected cell shows its indicator; every other cell hides it.
        cellController.SelectionIndicatorSprite.gameObject.SetActive(selected);
    }
}
