/*
 * Keeps the player's customization state: which items and shot types are unlocked, which item is
 * selected in each category, and which color index each item uses. Each map is read lazily from
 * its own PlayerPrefs key on first access. Save writes the maps back, re-applies the selected
 * items' materials to every category and raises MaterialsApplied. Categories and shot types are
 * child components of two parents assigned in the inspector, and their Unlocked flags are
 * overwritten from the stored maps when each list is first built. Unlock calls charge coins
 * through GameplayOptions and raise their event only when payment succeeds.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CustomizationController : MonoBehaviour 
{
	public event Action<CustomizationEventArgs> ItemUnlocked;
	public event Action<CustomizationEventArgs> MaterialsApplied;
	public event Action<CustomizationEventArgs> ShotTypeUnlocked;
	public const string SelectedItemsPlayerPrefsKey = "SelectedCustomizationItems";
	public const string UnlockedItemsPlayerPrefsKey = "UnlockedCustomizationItems";
	public const string SelectedItemColorsPlayerPrefsKey = "SelectedCustomizationColors";
	public const string UnlockedShotTypesPlayerPrefsKey = "UnlockedShotTypes";
	
	/// <summary>
	/// Instance handed out by SharedController; it stays null until the first read of that
	/// property.
	/// </summary>
	private static CustomizationController sharedController;
	[SerializeField] private GameObject categoryParentGameObject;
	private ChildComponentList<CustomizationCategory> categories;
	private Dictionary<string, bool> itemsUnlockStatuses;
	private PlayerPrefsSerializer unlockedItemsSerializer;
	private Dictionary<string, string> selectedItemNameByCategoryName;
	private PlayerPrefsSerializer selectedItemsSerializer;
	private Dictionary<string, int> selectedItemColorsByItemName;
	private PlayerPrefsSerializer selectedItemColorsSerializer;
	[SerializeField] private GameObject shotTypeParentGameObject;
	private ChildComponentList<CustomizationShotType> shotTypes;
	private Dictionary<string, bool> unlockedShotTypes;
	private PlayerPrefsSerializer unlockedShotTypesSerializer;
	
	public static CustomizationController SharedController
	{
		get
		{
			if (!IsSharedControllerCreated)
			{
				// The first read loads the singleton and applies the stored selections at once, so
				// the scene shows them as soon as the controller exists.
				sharedController = SingletonUtility.LoadSingleton<CustomizationController>("Customization Controller");
				sharedController.ApplyCategoryMaterials();
			}

			return sharedController;
		}
	}
	
	/// <summary>
	/// Checks for the instance without creating one, so teardown code can skip unsubscribing
	/// instead of loading a new controller.
	/// </summary>
	public static bool IsSharedControllerCreated
	{
		get
		{
			return sharedController != null;
		}
	}
	
	public ChildComponentList<CustomizationCategory> Categories
	{
		get
		{
			if (categories == null)
			{
				// Built once from the children of categoryParentGameObject; each category's items
				// then receive their stored unlock statuses.
				categories = new ChildComponentList<CustomizationCategory>(categoryParentGameObject, true);
				foreach (CustomizationCategory category in categories)
				{
					LoadUnlockedItems(category);
				}
			}
			
			return categories;
		}
	}
	
	/// <summary>
	/// Copies each stored unlock status onto the matching item of this category. Statuses for all
	/// categories share one map keyed by item GameObject name, so entries that yield no item here
	/// are skipped. Items with no stored entry keep their serialized Unlocked value.
	/// </summary>
	private void LoadUnlockedItems(CustomizationCategory category)
	{
		foreach (var keyValuePair in ItemsUnlockStatuses)
		{
			CustomizationItem item = category.Items[keyValuePair.Key];
			if (item != null)
			{
				item.Unlocked = keyValuePair.Value;
			}
		}
	}
	
	private Dictionary<string, bool> ItemsUnlockStatuses
	{
		get 
		{
			if (itemsUnlockStatuses == null)
			{
				// Loaded on first read: deserialize the key, then copy its entries into a fresh
				// map. Later reads and writes use this in-memory map until Save persists it.
				itemsUnlockStatuses = new Dictionary<string, bool>();
				UnlockedItemsSerializer.Deserialize();
				UnlockedItemsSerializer.GetEntries<bool>(itemsUnlockStatuses);
			}
			
			return itemsUnlockStatuses;
		}
	}
	
	private PlayerPrefsSerializer UnlockedItemsSerializer
	{
		get
		{
			if (unlockedItemsSerializer == null)
			{
				// Created once and bound to its key; the other three serializers follow the same
				// pattern, each with its own key.
				unlockedItemsSerializer = new PlayerPrefsSerializer();
				unlockedItemsSerializer.Key = UnlockedItemsPlayerPrefsKey;
			}
			
			return unlockedItemsSerializer;
		}
	}
	
	private Dictionary<string, string> SelectedItemNameByCategoryName
	{
		get
		{
			if (selectedItemNameByCategoryName == null)
			{
				// Maps a category name to the GameObject name of the item selected in it.
				selectedItemNameByCategoryName = new Dictionary<string, string>();
				SelectedItemSerializer.Deserialize();
				SelectedItemSerializer.GetEntries<string>(selectedItemNameByCategoryName);
			}

			return selectedItemNameByCategoryName;
		}
	}
	
	private PlayerPrefsSerializer SelectedItemSerializer
	{
		get
		{
			if (selectedItemsSerializer == null)
			{
				selectedItemsSerializer  = new PlayerPrefsSerializer();
				selectedItemsSerializer.Key = SelectedItemsPlayerPrefsKey;
			}
			
			return selectedItemsSerializer;
		}
	}
	
	private Dictionary<string, int> SelectedItemColorsByItemName
	{
		get
		{
			if (selectedItemColorsByItemName == null)
			{
				// Maps an item's GameObject name to an index into that item's ColorConfigs.
				selectedItemColorsByItemName = new Dictionary<string, int>();
				SelectedItemColorsSerializer.Deserialize();
				SelectedItemColorsSerializer.GetEntries<int>(selectedItemColorsByItemName);
			}

			return selectedItemColorsByItemName;
		}
	}
	
	private PlayerPrefsSerializer SelectedItemColorsSerializer
	{
		get
		{
			if (selectedItemColorsSerializer == null)
			{
				selectedItemColorsSerializer = new PlayerPrefsSerializer();
				selectedItemColorsSerializer.Key = SelectedItemColorsPlayerPrefsKey;
			}
			
			return selectedItemColorsSerializer;
		}
	}
	
	public ChildComponentList<CustomizationShotType> ShotTypes
	{
		get
		{
			if (shotTypes == null)
			{
				shotTypes = new ChildComponentList<CustomizationShotType>(shotTypeParentGameObject, true);
				// Shot types are matched by GameObject name, and a stored status replaces the
				// serialized flag only when an entry exists.
				foreach (CustomizationShotType shotType in shotTypes)
				{
					bool unlocked;
					if(UnlockedShotTypes.TryGetValue(shotType.name, out unlocked))
					{
						shotType.Unlocked = unlocked;
					}
				}
			}
			return shotTypes;
		}
	}
	
	private Dictionary<string, bool> UnlockedShotTypes
	{
		get
		{
			if (unlockedShotTypes == null)
			{
				unlockedShotTypes = new Dictionary<string, bool>();
				UnlockedShotTypesSerializer.Deserialize();
				UnlockedShotTypesSerializer.GetEntries(unlockedShotTypes);
			}
			
			return unlockedShotTypes;
		}
	}
	
	private PlayerPrefsSerializer UnlockedShotTypesSerializer
	{
		get
		{
			if (unlockedShotTypesSerializer == null)
			{
				unlockedShotTypesSerializer = new PlayerPrefsSerializer();
				unlockedShotTypesSerializer.Key = UnlockedShotTypesPlayerPrefsKey;
			}
			
			return unlockedShotTypesSerializer;
		}
	}
	
	/// <summary>
	/// Falls back to the category's DefaultItem when nothing is stored under its name.
	/// </summary>
	public CustomizationItem GetSelectedItem(CustomizationCategory category)
	{
		string itemName;
		if (!SelectedItemNameByCategoryName.TryGetValue(category.CategoryName, out itemName))
		{
			return category.DefaultItem;
		}
		
		return category.Items[itemName];
	}
	
	/// <summary>
	/// Ignores null items, items without a category and locked items, so only an unlocked item can
	/// become the selection. Save then re-applies the materials, so the new item shows at once.
	/// </summary>
	public void SetSelectedItem(CustomizationItem item)
	{
		if (item == null || 
		    item.Category == null || 
		    !item.Unlocked)
		{
			return;
		}
			
		SelectedItemNameByCategoryName[item.Category.CategoryName] = item.name;
		Save();
	}
	
	/// <summary>
	/// Charges item.CoinCost, and the result of PayCoins becomes the unlock flag. That result is
	/// stored and saved even when payment fails, but ItemUnlocked fires only on success.
	/// </summary>
	public void UnlockItem(CustomizationItem item)
	{
		if (item == null || item.Unlocked)
		{
			return;
		}
		
		GameplayOptions options = GameplayOptions.SharedOptions;
		item.Unlocked = options.PayCoins(item.CoinCost);
		
		ItemsUnlockStatuses[item.name] = item.Unlocked;
		Save();
			
		if (item.Unlocked)
		{
			EventUtilities.Notify(ItemUnlocked, new CustomizationEventArgs(this, item));
		}
	}
	
	/// <summary>
	/// Reads only the stored map, so an item never recorded there reports false even if its own
	/// serialized flag is true.
	/// </summary>
	public bool IsItemUnlocked(string itemName)
	{
		bool unlocked;
		return ItemsUnlockStatuses.TryGetValue(itemName, out unlocked) && unlocked;
	}
	
	/// <summary>
	/// Stores the index as given; GetItemSelectedColor clamps it when read.
	/// </summary>
	public void SetItemSelectedColor(CustomizationItem item, int colorIndex)
	{
		SelectedItemColorsByItemName[item.name] = colorIndex;
		Save();
	}
	
	/// <summary>
	/// Returns 0 for a null item and for an item with no stored color.
	/// </summary>
	public int GetItemSelectedColorIndex(CustomizationItem item)
	{
		if (item == null)
		{
			return 0;
		}
		
		int colorIndex = 0;
		if (!SelectedItemColorsByItemName.TryGetValue(item.name, out colorIndex))
		{
			return 0;
		}
		
		return colorIndex;
	}
	
	public CustomizationItemColors GetItemSelectedColor(CustomizationItem item)
	{
		if (item == null)
		{
			return null;
		}
		
		// Clamps the stored index to the item's config range: with three configs, a stored 5
		// becomes 2.
		int index = Mathf.Clamp(GetItemSelectedColorIndex(item), 0, item.ColorConfigs.Count - 1);
		return item.ColorConfigs[index];
	}
	
	/// <summary>
	/// Applies each category's selected or default item with its selected color, then raises
	/// MaterialsApplied once for all categories.
	/// </summary>
	public void ApplyCategoryMaterials()
	{
		foreach (CustomizationCategory category in Categories)
		{
			CustomizationItem item = GetSelectedItem(category);
			category.ApplyMaterials(item, GetItemSelectedColor(item));
		}
		
		EventUtilities.Notify(MaterialsApplied, new CustomizationEventArgs(this));
	}
	
	public bool IsShotTypeUnlocked(string name)
	{
		// The lookup is by GameObject name; a name with no shot type reports false here and makes
		// UnlockShotType do nothing.
		CustomizationShotType shotType = ShotTypes[name];
		return shotType != null && shotType.Unlocked;
	}
	
	public void UnlockShotType(string name)
	{
		CustomizationShotType shotType = ShotTypes[name];
		if (shotType == null || shotType.Unlocked)
		{
			return;
		}
		
		GameplayOptions options = GameplayOptions.SharedOptions;
		// Follows the same payment rule as UnlockItem: the outcome is stored and saved either way,
		// and the event fires only on success.
		shotType.Unlocked = options.PayCoins(shotType.CoinCost);
		
		UnlockedShotTypes[shotType.name] = shotType.Unlocked;
		Save();
		
		if (shotType.Unlocked)
		{
			EventUtilities.Notify(ShotTypeUnlocked, new CustomizationEventArgs(this, shotType));
		}
	}
	
	/// <summary>
	/// Re-applies materials first. Then each in-memory map is pushed into its serializer and
	/// serialized, and PlayerPrefs.Save flushes all keys. Every save writes all four maps,
	/// whichever one changed.
	/// </summary>
	public void Save()
	{
		ApplyCategoryMaterials();

		SelectedItemSerializer.AddEntries<string>(SelectedItemNameByCategoryName);
		SelectedItemSerializer.Serialize();
		
		UnlockedItemsSerializer.AddEntries<bool>(ItemsUnlockStatuses);
		UnlockedItemsSerializer.Serialize();
		
		SelectedItemColorsSerializer.AddEntries<int>(SelectedItemColorsByItemName);
		SelectedItemColorsSerializer.Serialize();
		
		UnlockedShotTypesSerializer.AddEntries(UnlockedShotTypes);
		UnlockedShotTypesSerializer.Serialize();
		
		PlayerPrefs.Save();
	}
}

/// <summary>
/// Payload for the controller's events. Only the argument matching the constructor is set, so Item
/// is null for shot-type events and both Item and ShotType are null for MaterialsApplied.
/// </summary>
public class CustomizationEventArgs : EventArgs
{
	public CustomizationEventArgs(CustomizationController controller)
	{
		Controller = controller;
	}
	
	public CustomizationEventArgs(CustomizationController controller, CustomizationItem item)
	{
		Controller = controller;
		Item = item;
	}
	
	public CustomizationEventArgs(CustomizationController controller, CustomizationShotType shotType)
	{
		Controller = controller;
		ShotType = shotType;
	}
	
	public CustomizationController Controller
	{
		get;
		set;
	}
	public CustomizationItem Item
	{
		get;
		set;
	}
	public CustomizationShotType ShotType
	{
		get;
		set;
	}
}
