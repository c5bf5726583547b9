/*
 * Holds one purchasable shot: its animation name, coin cost and unlock flag, which the
 * customization controller overwrites from stored statuses and sets on purchase.
 */
using UnityEngine;
public class CustomizationShotType : MonoBehaviour  
{
	[SerializeField] private string shotAnimationName;
	[SerializeField] private float coinCost;
	[SerializeField] private bool unlocked;
	
	public string ShotAnimationName
	{
		get { return shotAnimationName; }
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
}
