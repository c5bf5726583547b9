/*
 * Plays a list of UI tweeners together to fade an overlay in or out. Awake disables them all, so
 * nothing animates until FadeIn or FadeOut enables them and plays them.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * manages fade in and out effects
 */
public class FadingOverlayUIController : MonoBehaviour
{
	// Private variables
	#region variables
	[SerializeField]
	private List<UITweener> fadeTweeners;
	#endregion
	
	// Public properties
	#region properties
	public List<UITweener> FadeTweeners
	{
		get { return fadeTweeners; }
	}
	#endregion
	
	// Public methods
	#region methods
	public void Awake()
	{
		StopFading();
	}
	
	public void StopFading()
	{
		if (FadeTweeners == null)
		{
			return;
		}
		
		foreach (UITweener tweener in FadeTweeners)
		{
			tweener.enabled = false;
		}
	}

	public void FadeIn()
	{
		AnimateFadeTweeners(true);
	}
	
	private void AnimateFadeTweeners(bool fadeIn)
	{
		if (FadeTweeners == null)
		{
			return;
		}
		
		foreach (UITweener tweener in FadeTweeners)
		{
			tweener.enabled = true;
			// Plays forward for a fade in and in reverse for a fade out.
			tweener.Play(fadeIn);
		}
	}
	
	public void FadeOut()
	{
		AnimateFadeTweeners(false);
	}
	
	public void FadingFinished()
	{
		// Hides the whole overlay object once the fade is done.
		gameObject.SetActive(false);
	}
	#endregion
}
