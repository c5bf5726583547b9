/*
 * Reports the quality level used to choose environment scenes. A level set in the inspector is
 * kept; None is replaced by detection, which here always picks Low.
 */
using UnityEngine;

public class EnvironmentQualityController : MonoBehaviour 
{
	public enum Level
	{
		None = 0,
		Low = 200,
		Medium = 250,
		High = 300
	}
	
	public Level CurrentLevel
	{
		get 
		{
		    if (currentLevel == Level.None)
			{
				DetectLevel();
			}
			
			return currentLevel;
		}
	}
	
	[SerializeField] private Level currentLevel;
	
	private void DetectLevel()
	{
		Debug.Log("Quality set to 'Low' (current default for all Android)");
		currentLevel = Level.Low;
	}
}
