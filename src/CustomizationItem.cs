/*
 * Describes one purchasable customization item: its name, coin cost, unlock flag, preview texture
 * and list of color configs. Its Category is assigned at runtime rather than serialized.
 * ApplyColors tints a material with the first color of a config taken from this item's own list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CustomizationItem : MonoBehaviour 
{
	[SerializeField] private string itemName;
	[SerializeField] private float coinCost;
	[SerializeField] private bool unlocked;
	[SerializeField] private Texture texture; 
	[SerializeField] private List<CustomizationItemColors> colorConfigs;
	
	public string ItemName
	{ 
		get { return itemName; }
	}
	public float CoinCost
	{
		get { return coinCost; }
	}
	public bool Unlocked
	{
		get { return unlocked; }
		set { unlocked = value; }
	}
	public Texture Texture
	{
		get { return texture; }
	}
	public List<CustomizationItemColors> ColorConfigs
	{
		get { return colorConfigs; }
	}
	public CustomizationCategory Category
	{
		get;
		set;
	}
	
	/// <summary>
	/// Ignores any config that is not in this item's list, so a color chosen for another item
	/// cannot tint this one.
	/// </summary>
	public void ApplyColors(Material material, CustomizationItemColors colors)
	{
		if (material == null || 
		    colors == null || 
		    !ColorConfigs.Contains(colors))
		{
			return;
		}
		
		material.color = colors.Colors[0];
	}
}

[Serializable]
public class CustomizationItemColors
{
	[SerializeField] private Color previewColor = Color.white;
	[SerializeField] private List<Color> colors;
	
	public Color PreviewColor
	{
		get { return previewColor; }
	}
	public List<Color> Colors
	{
		get { return colors; }
	}
}
