/*
 * Turns the customization menu's button presses into events. Each ...ButtonPressed handler raises
 * one matching Commit event through NotifyEvent, which invokes it only when something has
 * subscribed, so presses with no listeners do nothing. The controller keeps no selection or coin
 * state of its own. It only exposes its serialized sprite, labels, table controllers and locked
 * button through read-only properties, so subscribers can update what is shown after acting on an
 * event.
 */
using System;
using UnityEngine;

public class CustomizationMenuUIController : MonoBehaviour
{
    /// <summary>
    /// Each event passes this controller so a handler can reach its labels and tables.
    /// </summary>
    public event Action<CustomizationMenuUIController> CommitPreviousCategorySelection;
    public event Action<CustomizationMenuUIController> CommitNextCategorySelection;
    public event Action<CustomizationMenuUIController> CommitPreviousItemSelection;
    public event Action<CustomizationMenuUIController> CommitNextItemSelection;
    public event Action<CustomizationMenuUIController> CommitItemUnlock;
    public event Action<CustomizationMenuUIController> CommitMainMenuSelection;

    [SerializeField]
    private UISprite customizedCategorySprite;

    [SerializeField]
    private UILabel customizedCategoryLabel;

    [SerializeField]
    private CustomizationItemTableController tableController;

    [SerializeField]
    private CustomizationColorTableController colorTableController;

    [SerializeField]
    private UILabel coinsTotalLabel;

    [SerializeField]
    private UIImageButton lockedButton;

    [SerializeField]
    private UILabel lockedCostLabel;

    public UISprite CustomizedCategorySprite
    {
        get { return customizedCategorySprite; }
    }

    public UILabel CustomizedCategoryLabel
    {
        get { return customizedCategoryLabel; }
    }

    public CustomizationItemTableController TableController
    {
        get { return tableController; }
    }

    public CustomizationColorTableController ColorTableController
    {
        get { return colorTableController; }
    }

    public UILabel CoinsTotalLabel
    {
        get { return coinsTotalLabel; }
    }

    public UIImageButton LockedButton
    {
        get { return lockedButton; }
    }

    public UILabel LockedCostLabel
    {
        get { return lockedCostLabel; }
    }

    public void PreviousCategoryButtonPressed()
    {
        NotifyEvent(CommitPreviousCategorySelection, this);
    }

    /// <summary>
    /// This generic helper is shared by every button handler. A null delegate means no subscribers
    /// and is skipped rather than invoked.
    /// </summary>
    private void NotifyEvent<ArgType>(Action<ArgType> action, ArgType arg)
    {
        if (action != null)
        {
            action(arg);
        }
    }

    public void NextCategoryButtonPressed()
    {
        NotifyEvent(CommitNextCategorySelection, this);
    }

    public void PreviousItemButtonPressed()
    {
        NotifyEvent(CommitPreviousItemSelection, this);
    }

    public void NextItemButtonPressed()
    {
        NotifyEvent(CommitNextItemSelection, this);
    }

    /// <summary>
    /// Raises CommitItemUnlock; any coin check or unlocking is done by subscribers, not here.
    /// </summary>
    public void UnlockButtonPressed()
    {
        NotifyEvent(CommitItemUnlock, this);
    }

    public void MainMenuButtonPressed()
    {
        NotifyEvent(CommitMainMenuSelection, this);
    }
}
