/*
 * Drives the customization menu by keeping a category index, an item index and a color index into
 * the categories held by the shared CustomizationController. Awake subscribes to the UI
 * controller's commit events. Start puts the indices on category 0 and on the item the shared
 * controller already has selected for it, then draws. Each commit handler moves an index with
 * wrap-around, writes the resulting item and color back to the shared controller, and redraws
 * through SetupUI. The listeners are removed again in OnDestroy.
 */
using UnityEngine;

/*
 * A ui coordinator for the customization menu
 */
public class CustomizationMenuUICoordinator : MonoBehaviour
{
	#region events
	/// <summary>
	/// Raised by the category handlers only when the category index really changes; with a single
	/// category, wrapping lands on the same index and nothing is raised.
	/// </summary>
	public event System.Action<CustomizationMenuUICoordinator> CurrentCategoryChanged;
	#endregion

	#region variables
	[SerializeField]
	private CustomizationMenuUIController uiController;
	
	[SerializeField]
	private string mainMenuSceneName;
	
	/// <summary>
	/// Passed to string.Format with one argument, for both the item cost label and the coins total
	/// label.
	/// </summary>
	[SerializeField]
	private string lockedCostTextFormat;
	
	private int currentCategoryIndex;
	
	/// <summary>
	/// Index into CurrentCategory.Items; it can be -1 when the selected item is not found in the
	/// category.
	/// </summary>
	private int currentItemIndex;
	
	/// <summary>
	/// Color index for the current item, written back to the shared controller on every sync.
	/// </summary>
	private int currentItemColorIndex;
	#endregion
	
	// Public properties
	#region properties
	public CustomizationMenuUIController UIController
	{
		get { return uiController; }
	}
	
	public string MainMenuSceneName
	{
		get { return mainMenuSceneName; }
	}
	
	public string LockedCostTextFormat
	{
		get { return lockedCostTextFormat; }
	}
	
	public ChildComponentList<CustomizationCategory> Categories
	{
		// Read from the shared controller on each access rather than cached here.
		get { return CustomizationController.SharedController.Categories; }
	}
	
	public CustomizationCategory CurrentCategory
	{
		get
		{
			if (Categories == null || currentCategoryIndex < 0 || currentCategoryIndex >= Categories.Count)
			{
				return null;
			}
			
			return Categories[currentCategoryIndex];
		}
	}
	
	public CustomizationItem CurrentItem
	{
		get
		{
			CustomizationCategory category = CurrentCategory;
			
			if (category == null || category.Items == null || currentItemIndex < 0 || currentItemIndex >= category.Items.Count)
			{
				return null;
			}
			
			return category.Items[currentItemIndex];
		}
	}
	#endregion
	
	// Public methods
	#region methods

	#region monobehaviour
	public void Awake()
	{
		BeginListeningToUIEvents();
	}
	
	public void OnDestroy()
	{
		EndListeningToUIEvents();
	}
	
	public void Start()
	{
		// The indices must be set before SetupUI reads CurrentCategory and CurrentItem.
		ResetEnumerators();
		SetupUI();
	}
	
	private void ResetEnumerators()
	{
		ResetCategoryEnumerator();
		ResetItemEnumerator();
	}
	
	private void ResetCategoryEnumerator()
	{
		currentCategoryIndex = 0;
	}
	
	/// <summary>
	/// Restores the item and color that the shared controller remembers for the current category,
	/// so returning to a category shows its earlier choice, then writes that same selection back.
	/// </summary>
	private void ResetItemEnumerator()
	{
		CustomizationCategory category = CurrentCategory;
		CustomizationController customizationController = CustomizationController.SharedController;
		CustomizationItem selectedItem = customizationController.GetSelectedItem(category);
		
		currentItemIndex = GetItemIndex(selectedItem, category);
		currentItemColorIndex = customizationController.GetItemSelectedColorIndex(selectedItem);
		
		SyncCustomizationController(customizationController, selectedItem);
	}
	
	private int GetItemIndex(CustomizationItem item, CustomizationCategory category)
	{
		if (item == null || category == null)
		{
			// With no item or category the index falls back to the first item.
			return 0;
		}
		
		return category.Items.IndexOf(item);
	}
	
	private void SyncCustomizationController(CustomizationController customizationController, CustomizationItem selectedItem)
	{
		if (customizationController == null || selectedItem == null)
		{
			return;
		}
		
		customizationController.SetSelectedItem(selectedItem);
		customizationController.SetItemSelectedColor(selectedItem, currentItemColorIndex);
	}
	#endregion
	
	#region ui-setup
	/// <summary>
	/// Redraws coins, lock state, category and item from the current indices; every handler below
	/// calls it after changing state.
	/// </summary>
	public void SetupUI()
	{
		if (UIController == null)
		{
			return;
		}
		
		SetupCoinsTotalUI();
		SetupLockedUI();
		SetupCategoryUI();
		SetupItemUI();
	}
	
	private void SetupCoinsTotalUI()
	{
		// Rounds the stored coin count to a whole number, e.g. 12.6 becomes 13.
		int coinsTotal = Mathf.RoundToInt(GameplayOptions.SharedOptions.CoinsEarned);
		
		UIController.CoinsTotalLabel.text = string.Format(LockedCostTextFormat, coinsTotal);
	}
	
	private void SetupLockedUI()
	{
		CustomizationItem currentItem = CurrentItem;
		
		// An empty category, or a selected item missing from it, leaves no current item.
		if (currentItem == null)
		{
			return;
		}
		
		// The lock button and cost label are shown only while the item is still locked.
		UIController.LockedButton.gameObject.SetActive(!currentItem.Unlocked);
		UIController.LockedCostLabel.gameObject.SetActive(!currentItem.Unlocked);
		
		UIController.LockedCostLabel.text = string.Format(LockedCostTextFormat, currentItem.CoinCost);
	}
	
	private void SetupCategoryUI()
	{
		CustomizationCategory category = CurrentCategory;
		
		if (category == null)
		{
			return;
		}
		
		UIController.CustomizedCategoryLabel.text = category.CategoryName;
		UIController.CustomizedCategorySprite.spriteName = category.CategorySpriteName;
		
		// Hands the category to the item table so that it lists that category's items.
		UIController.TableController.Category = category;
	}
	
	private void SetupItemUI()
	{
		CustomizationCategory currentCategory = CurrentCategory;
		CustomizationItem currentItem = CurrentItem;
		
		if (currentCategory == null || currentItem == null)
		{
			return;
		}
		
		// Selects the item's row in the table and gives the item to the color table.
		UIController.TableController.SelectedIndex = currentCategory.Items.IndexOf(currentItem);
		UIController.ColorTableController.SelectedItem = currentItem;
	}
	#endregion

	#region ui-events
	private void BeginListeningToUIEvents()
	{
		if (UIController == null)
		{
			return;
		}
		
		UIController.CommitPreviousCategorySelection += UIControllerCommitPreviousCategorySelection;
		UIController.CommitNextCategorySelection += UIControllerCommitNextCategorySelection;
		UIController.CommitPreviousItemSelection += UIControllerCommitPreviousItemSelection;
		UIController.CommitNextItemSelection += UIControllerCommitNextItemSelection;
		UIController.CommitItemUnlock += UIControllerCommitItemUnlock;
		UIController.CommitMainMenuSelection += UIControllerCommitMainMenuSelection;
		UIController.ColorTableController.SelectedIndexChanged += UIControllerColorTableSelectedIndexChanged;
	}
	
	public void UIControllerCommitPreviousCategorySelection(CustomizationMenuUIController obj)
	{
		int oldCategoryIndex = currentCategoryIndex;

		MovePrevious(ref currentCategoryIndex, Categories);

		ResetItemEnumerator();
		
		// Category changes turn grid movement off on the item table, while item changes turn it
		// on.
		UIController.TableController.IsGridMovementEnabled = false;
		
		SetupUI();
		
		if (currentCategoryIndex != oldCategoryIndex)
		{
			NotifyEvent(CurrentCategoryChanged, this);
		}
	}
	
	/// <summary>
	/// Steps back with wrap-around: with 4 entries, index 0 becomes -1 and then 3. A null list
	/// keeps the decremented value, which can be negative.
	/// </summary>
	private void MovePrevious<ObjectType>(ref int index, ChildComponentList<ObjectType> list) where ObjectType : Component
	{
		index--;

		if (list != null && index < 0)
		{
			index = list.Count-1;
		}
	}
	
	public void UIControllerCommitNextCategorySelection(CustomizationMenuUIController obj)
	{
		int oldCategoryIndex = currentCategoryIndex;
		
		MoveNext(ref currentCategoryIndex, Categories);

		ResetItemEnumerator();

		UIController.TableController.IsGridMovementEnabled = false;
		
		SetupUI();
		
		if (currentCategoryIndex != oldCategoryIndex)
		{
			NotifyEvent(CurrentCategoryChanged, this);
		}
	}
	
	/// <summary>
	/// Steps forward with wrap-around: with 4 entries, index 3 becomes 4 and then 0; an empty list
	/// also sends it back to 0.
	/// </summary>
	private void MoveNext<ObjectType>(ref int index, ChildComponentList<ObjectType> list) where ObjectType : Component
	{
		index++;

		if (list != null && index >= list.Count)
		{
			index = 0;
		}
	}
	
	public void UIControllerCommitPreviousItemSelection(CustomizationMenuUIController obj)
	{
		// Moves within the current category only; the category index is untouched.
		MovePrevious(ref currentItemIndex, GetCurrentCategoryItems());
		
		SyncCustomizationController();
		
		UIController.TableController.IsGridMovementEnabled = true;
		
		SetupUI();
	}
	
	private ChildComponentList<CustomizationItem> GetCurrentCategoryItems()
	{
		CustomizationCategory category = CurrentCategory;
		
		if (category == null)
		{
			return null;
		}
		
		return category.Items;
	}
	
	/// <summary>
	/// Pushes the current item to the color table, then to the shared controller together with the
	/// current color index.
	/// </summary>
	private void SyncCustomizationController()
	{
		CustomizationItem selectedItem = CurrentItem;
		
		UIController.ColorTableController.SelectedItem = selectedItem;
		
		CustomizationController customizationController = CustomizationController.SharedController;
		SyncCustomizationController(customizationController, selectedItem);
	}
	
	public void UIControllerCommitNextItemSelection(CustomizationMenuUIController obj)
	{
		MoveNext(ref currentItemIndex, GetCurrentCategoryItems());
		
		SyncCustomizationController();
		
		UIController.TableController.IsGridMovementEnabled = true;
		
		SetupUI();
	}
	
	public void UIControllerCommitItemUnlock(CustomizationMenuUIController obj)
	{
		// After unlocking, resync and redraw so the lock button and cost label follow the item's
		// new Unlocked value.
		CustomizationController.SharedController.UnlockItem(CurrentItem);
		
		SyncCustomizationController();
		
		SetupUI();
	}
	
	public void UIControllerCommitMainMenuSelection(CustomizationMenuUIController obj)
	{
		// Loads the scene whose name is set in the inspector.
		Application.LoadLevel(MainMenuSceneName);
	}
	
	public void UIControllerColorTableSelectedIndexChanged()
	{
		if (UIController.ColorTableController == null)
		{
			return;
		}
		
		// Stores the color picked in the color table for the current item; nothing is redrawn.
		currentItemColorIndex = UIController.ColorTableController.SelectedIndex;
		
		SyncCustomizationController(CustomizationController.SharedController, CurrentItem);
	}
	
	private void EndListeningToUIEvents()
	{
		if (UIController == null)
		{
			return;
		}
		
		// Removes the same handlers that BeginListeningToUIEvents added.
		UIController.CommitPreviousCategorySelection -= UIControllerCommitPreviousCategorySelection;
		UIController.CommitNextCategorySelection -= UIControllerCommitNextCategorySelection;
		UIController.CommitPreviousItemSelection -= UIControllerCommitPreviousItemSelection;
		UIController.CommitNextItemSelection -= UIControllerCommitNextItemSelection;
		UIController.CommitItemUnlock -= UIControllerCommitItemUnlock;
		UIController.CommitMainMenuSelection -= UIControllerCommitMainMenuSelection;
		UIController.ColorTableController.SelectedIndexChanged -= UIControllerColorTableSelectedIndexChanged;
	}
	#endregion
	
	#region helpers
	/// <summary>
	/// Invokes the event only when it has subscribers.
	/// </summary>
	private void NotifyEvent<ArgType>(System.Action<ArgType> action, ArgType arg)
	{
		if (action != null)
		{
			action(arg);
		}
	}
	#endregion
	
	#endregion
}
