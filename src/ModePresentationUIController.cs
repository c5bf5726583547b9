/*
 * Holds the title and description labels of the mode presentation overlay so another component can
 * fill them.
 */
using UnityEngine;

public class ModePresentationUIController : MonoBehaviour 
{
    [SerializeField]
    private UILabel modeTitleLabel;
    [SerializeField]
    private UILabel modeDescriptionLabel;
    
    public UILabel ModeTitleLabel
    {
        get
        {
            return modeTitleLabel;
        }
    }

    public UILabel ModeDescriptionLabel
    {
        get
        {
            return modeDescriptionLabel;
        }
    }
}
