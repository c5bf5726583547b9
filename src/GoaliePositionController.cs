/*
 * Moves the goalie when a target anchor is chosen. Awake subscribes to the default notification
 * center's TargetAnchorChosen message, and OnDestroy unsubscribes. Each notification is matched
 * against the configured rows by horizontal anchor category. The first matching row supplies the
 * goalie's position and the saving side suffix that GoalieController appends to its save clip
 * names. An unmatched anchor leaves the goalie unchanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One row pairs a horizontal anchor category with a goalie placement transform and a side suffix.
/// </summary>
[Serializable]
public class GoaliePositionConfig
{
	#region Fields

	[SerializeField]
	private TargetAnchor.HorizontalAnchorCategory horizontalAnchor;

	[SerializeField]
	private Transform goaliePosition;
	
	[SerializeField]
	private string goalieSavingSide;

	#endregion // Fields

	#region Properties 

	public TargetAnchor.HorizontalAnchorCategory HorizontalAnchor
	{
		get { return horizontalAnchor; }
	}

	public Transform GoaliePosition
	{
		get { return goaliePosition; }
	}

	public string GoalieSavingSide
	{
		get { return goalieSavingSide; }
	}

	#endregion // Properties 
}

[RequireComponent(typeof(GoalieController))]
public class GoaliePositionController : MonoBehaviour 
{
	#region Fields
	
	[SerializeField]
	private List<GoaliePositionConfig> configs;

	#endregion // Fields

	#region Properties

	public List<GoaliePositionConfig> Configs
	{
		get { return configs; }
	}

	private GoalieController GoalieController
	{
		get { return GetComponent<GoalieController>(); }
	}

	#endregion // Properties

	#region Methods

	public void Awake()
	{
		SubscribeToTargetAnchorNotifications();
	}

	public void OnDestroy()
	{
		UnsubscribeFromTargetAnchorNotifications();
	}

	private void SubscribeToTargetAnchorNotifications()
	{
		// The message name and handler method name both match TargetAnchorChosen below, so
		// renaming that method breaks delivery.
		NotificationCenter.DefaultCenter.AddSubscriber(this,
		                                               "TargetAnchorChosen",
		                                               "TargetAnchorChosen");
	}

	public void TargetAnchorChosen(TargetAnchorNotification notification)
	{
		if(notification == null)
		{
			return;
		}
		
		GoaliePositionConfig config = GetConfig(notification.Anchor);
		
		if(config == null)
		{
			return;
		}

		// Only position is copied from the placement transform, and the goalie's rotation is kept.
		GoalieController.transform.position = config.GoaliePosition.position;
		GoalieController.SavingSide = config.GoalieSavingSide;
	}

	private GoaliePositionConfig GetConfig(TargetAnchor anchor)
	{
		if(anchor == null || Configs == null)
		{
			return null;
		}

		// The first matching row wins, so later duplicates for the same category are never used.
		foreach(GoaliePositionConfig config in Configs)
		{
			if(config.HorizontalAnchor == anchor.HorizontalAnchor)
			{
				return config;
			}
		}

		return null;
	}
	
	private void UnsubscribeFromTargetAnchorNotifications()
	{
		// Only unsubscribes when the default center exists.
		if(!NotificationCenter.DefaultCenterCreated)
		{
			return;
		}
		
		NotificationCenter.DefaultCenter.RemoveSubscriber(this,
		                                                  "TargetAnchorChosen",
		                                                  "TargetAnchorChosen");
	}

	#endregion // Methods
}
