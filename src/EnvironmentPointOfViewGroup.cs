/*
 * Gathers the child transforms of its GameObject as camera points of view and hands out a random
 * one. On Start it publishes a notification with itself as sender so listeners can find the group.
 */
using System;
using UnityEngine;

public class EnvironmentPointOfViewGroup : MonoBehaviour 
{
	public const string StartedNotificationName = "EnvironmentPointOfViewGroupStarted";
	
	private ChildComponentList<Transform> pointsOfView;
	
	public ChildComponentList<Transform> PointsOfView
	{
		get
		{
			if (pointsOfView == null)
			{
				pointsOfView = new ChildComponentList<Transform>(gameObject, true);
			}
			
			return pointsOfView;
		}
	}
	
	public Transform RandomPointOfView
	{
		get 
		{ 
			if (PointsOfView == null || PointsOfView.Count == 0)
			{
				return null;
			}
			
			// The int overload's upper bound is exclusive, so with 4 points the index falls
			// between 0 and 3.
			int index = UnityEngine.Random.Range(0, PointsOfView.Count);
			return PointsOfView[index];
		}
	}
	
	public void Start()
	{
		NotificationCenter.DefaultCenter.PublishNotification(new Notification(this, StartedNotificationName));
	}
}
