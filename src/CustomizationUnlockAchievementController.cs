/*
 * Progress is the fraction of listed item names that the shared customization controller reports
 * as unlocked. Listening runs from Awake until OnDestroy through the item-unlocked event. Events
 * are gated by this class's own running flag, not by a gameplay mode, so unlocks made outside
 * gameplay still update progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CustomizationUnlockAchievementController : AchievementController
{
	#region Inspector
	[SerializeField]
	private List<string> requiredItemNames;
	#endregion
	
	#region Convenience
	public List<string> RequiredItemNames
	{
		get { return requiredItemNames; }
	}
	
	public CustomizationController CustomizationController
	{
		get { return customizationController; }
	}
	#endregion
	
	#region Customization
	private CustomizationController customizationController;
	#endregion
	
	#region Sub Classes
	private bool running;
	
	public override bool IsRunning
	{
		get { return running; }
	}
	#endregion
	
	#region Unity Messages
	public override void Awake()
	{
		base.Awake();
		customizationController = CustomizationController.SharedController;
		Progress = ComputeProgress();
		BeginListeningToCustomizationEvents();
		// Set after seeding Progress, so the initial value raises no ProgressUpdated or Completed
		// event.
		running = true;
	}
	
	public override void OnDestroy()
	{
		// Cleared first, so nothing is raised while teardown detaches handlers.
		running = false;
		EndListeningToCustomizationEvents();
		base.OnDestroy();
	}
	#endregion
	
	#region Event Processing
	private void BeginListeningToCustomizationEvents()
	{
		if (customizationController == null)
			return;
		
		customizationController.ItemUnlocked += CustomizationControllerItemUnlocked;
	}
	
	public void CustomizationControllerItemUnlocked (CustomizationEventArgs args)
	{
		// Once complete, later unlocks no longer recompute progress.
		if (IsCompleted)
			return;
		
		Progress = ComputeProgress();
	}
	#endregion
	
	#region Compute Progress
	private float ComputeProgress()
	{
		// With no controller or no listed items, progress stays 0 and the achievement cannot
		// complete.
		if (customizationController == null || RequiredItemNames == null || RequiredItemNames.Count <= 0)
			return 0;
		
		float value = 0;
		// Each item carries an equal share; with 4 items each is worth 0.25, so 3 unlocked gives
		// 0.75.
		float itemValue = 1.0f / RequiredItemNames.Count;
		
		foreach (string itemName in RequiredItemNames)
			if (customizationController.IsItemUnlocked(itemName))
				value += itemValue;
		
		return value;
	}
	#endregion
	
	#region Event Processing
	private void EndListeningToCustomizationEvents()
	{
		if (customizationController == null)
			return;
		
		customizationController.ItemUnlocked -= CustomizationControllerItemUnlocked;
		// Cleared after detaching, so a second call returns early.
		customizationController = null;
	}
	#endregion
}
