/*
 * Event data pairing the input controller that raised an event with the raycast hit involved.
 */
using UnityEngine;
using System;

public class InputControllerEventArgs : EventArgs
{
	// Constructors
	public InputControllerEventArgs(InputController inputController, RaycastHit hit)
	{
		InputController = inputController;
		Hit = hit;
	}

	// Properties
	public InputController InputController { get; set; }
	public RaycastHit Hit { get; set; }
}
