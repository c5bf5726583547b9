/*
 * Holds inspector-set, read-only data for one achievement: an identifier, a title, descriptions
 * for before and after completion, a point value and an image name. AchievementController requires
 * this component and reads it through Config.
 */
using UnityEngine;

public class AchievementConfig : MonoBehaviour {
	
	[SerializeField]
	private string identifier;
	
	[SerializeField]
	private string title;
	
	[SerializeField]
	private string initialDescription;
	
	[SerializeField]
	private string completedDescription;
	
	[SerializeField]
	private float points;
	
	[SerializeField]
	private string imageName;
	
	public string Identifier
	{
		get { return identifier; }
	}
	
	public string Title
	{
		get { return title; }
	}
	
	public string InitialDescription
	{
		get { return initialDescription; }
	}
	
	public string CompletedDescription
	{
		get { return completedDescription; }
	}
	
	public float Points
	{
		get { return points; }
	}
	
	public string ImageName
	{
		get { return imageName; }
	}
}
