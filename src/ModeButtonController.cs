/*
 * Holds inspector-set references to a mode button's title label, description background,
 * description label and play sprite, exposed as read-only properties; it has no behavior of its
 * own.
 */
using UnityEngine;

public class ModeButtonController : MonoBehaviour {

    // Members
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UISprite descriptionBackgroundSprite;
    [SerializeField]
    private UILabel descriptionLabel;
    [SerializeField]
    private UISprite playSprite;

    public UILabel TitleLabel
    {
        get
        {
            return titleLabel;
        }
    }

    public UISprite DescriptionBackgroundSprite
    {
        get
        {
            return descriptionBackgroundSprite;
        }
    }

    public UILabel DescriptionLabel
    {
        get
        {
            return descriptionLabel;
        }
    }

    public UISprite PlaySprite
    {
        get
        {
            return playSprite;
        }
    }
}
