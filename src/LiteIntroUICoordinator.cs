/*
 * Begins loading the selected mode's playing scene as soon as the object awakes.
 */
using UnityEngine;

public class LiteIntroUICoordinator : IntroUICoordinator
{
	public void Awake()
	{
		BeginLoadingGame();
	}
}
