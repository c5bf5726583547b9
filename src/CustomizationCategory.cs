/*
 * Groups customization items, found as child components, under one category with a name, sprite
 * name and list of materials. The item list is built lazily, and each item gets a back reference
 * to this category. ApplyMaterials writes a chosen item's texture and colors into every category
 * material.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CustomizationCategory : MonoBehaviour
{
	[SerializeField]
	private string categoryName;

	[SerializeField]
	private string categorySpriteName;

	[SerializeField]
	private List<Material> categoryMaterials;

	public string CategoryName {
		get {
			return categoryName;
		}
	}

	public string CategorySpriteName {
		get {
			return categorySpriteName;
		}
	}

	public List<Material> CategoryMaterials {
		get {
			return categoryMaterials;
		}
	}

	private ChildComponentList<CustomizationItem> items;
	
	public ChildComponentList<CustomizationItem> Items
	{
		get
		{
			if (items == null)
			{
				items = new ChildComponentList<CustomizationItem>(gameObject, true);
				LinkItems(items);
			}
			return items;
		}
	}

	private void LinkItems(ChildComponentList<CustomizationItem> items)
	{
		if (items == null)
		{
			return;
		}
		
		foreach (CustomizationItem item in items)
		{
			item.Category = this;
		}
	}

	public CustomizationItem DefaultItem {
		get {
			return Items.Count > 0 ? Items[0] : null;
		}
	}
		

	public void ApplyMaterials(CustomizationItem item, CustomizationItemColors colors) {
		// Items from other categories and null inputs are ignored; reading Items here also
		// triggers the first build and linking.
		if (item == null || colors == null || !Items.Contains(item)) {
			return;
		}
		
		foreach (Material material in CategoryMaterials) {
			material.mainTexture = item.Texture;
			item.ApplyColors(material, colors);
		}
	}
}
