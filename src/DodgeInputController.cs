/*
 * Maps left and right swipes to the player's dodges. Up and down swipes get no handler, so the
 * base dispatcher ignores them.
 */
using UnityEngine;
using System.Collections.Generic;

public class DodgeInputController : InputController 
{
	public override void SetupFingerSwipeHandlers(Dictionary<FingerGestures.SwipeDirection, InputController.FingerSwipeHandler> handlers)
	{
		handlers[FingerGestures.SwipeDirection.Left] = FingerSwipedLeft;
		handlers[FingerGestures.SwipeDirection.Right] = FingerSwipedRight;
	}
	
	private void FingerSwipedRight(SwipeGesture gesture)
	{
		Player.DodgeRight();
	}
	
	private void FingerSwipedLeft(SwipeGesture gesture)
	{
		Player.DodgeLeft();
	}
}
