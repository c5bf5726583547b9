/*
 * A color swatch cell: it stores a color, paints its sprite with it, and on a tap sets its owning
 * table's SelectedIndex to its own Index.
 */
using UnityEngine;

public class CustomizationColorTableCell : MonoBehaviour {

    // Members
    [SerializeField]
    private Color spriteColor;

    [SerializeField]
    private UISprite sprite;

    [SerializeField]
    private UISprite selectionIndicatorSprite;

    public Color SpriteColor
    {
        get
        {
            return spriteColor;
        }
        set
        {
            spriteColor = value;
            // The serialized color reaches the sprite only through this setter.
            Sprite.color = spriteColor;
        }
    }

    public UISprite Sprite
    {
        get
        {
            return sprite;
        }
    }

    public UISprite SelectionIndicatorSprite
    {
        get
        {
            return selectionIndicatorSprite;
        }
    }

    public UITableController<CustomizationColorTableCell> TableController { get; set; }
    public int Index { get; set; }

    public void CellWasTapped()
    {
        // TableController and Index are assigned by the table's SetupCell; a tap before that does
        // nothing.
        if (TableController != null)
        {
            TableController.SelectedIndex = Index;
        }
    }
}
