/*
 * Animates a loading label by appending a cycling number of dots, and raises an event when the ad
 * banner is pressed.
 */
using UnityEngine;
/*
 * Controller for the loading ui
 */
public class LoadingUIController : MonoBehaviour
{
	#region events
	public event System.Action<LoadingUIController> CommitAdBannerVisiting;
	#endregion
	
	#region variables
	[SerializeField]
	private UILabel loadingLabel;
	
	[SerializeField]
	private float loadingLabelAnimationDelay;
	
	private int numberOfDots;
	
	[SerializeField]
	private int maxNumberOfDots;
	#endregion
	
	#region methods
	public void Start()
	{
		Invoke("AnimateLoadingLabel", loadingLabelAnimationDelay);
	}
	
	private void AnimateLoadingLabel()
	{
		numberOfDots++;
		
		// The count cycles from 0 to the maximum: with a maximum of 3 the label runs LOADING.,
		// LOADING.., LOADING..., LOADING and repeats.
		if (numberOfDots > maxNumberOfDots)
		{
			numberOfDots = 0;
		}
		
		string labelText = "LOADING";
		for (int i = 0; i < numberOfDots; i++)
		{
			labelText += ".";
		}
		
		loadingLabel.text = labelText;
		
		// Reschedules itself, so the animation repeats at the configured delay.
		Invoke("AnimateLoadingLabel", loadingLabelAnimationDelay);
	}
	
	public void AdBannerWasPressed(UIAction action)
	{
		EventUtilities.Notify(CommitAdBannerVisiting, this);
	}
	#endregion
}
