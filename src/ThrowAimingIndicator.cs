/*
 * Spawns the aiming indicator prefab at the hit point each time a listed shot input controller
 * recognizes a throw the player can make. It subscribes to every controller in Awake and
 * unsubscribes in OnDestroy, and both steps skip a null list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThrowAimingIndicator : MonoBehaviour {
	
	// The input controllers.
	[SerializeField]
	List<ShotInputController> inputControllers;
	
	// The aiming indicator prefab.
	[SerializeField]
	GameObject aimingIndicatorPrefab;
	
	public void Awake() {

		BeginListeningToInputEvents();

	}
	
	public void OnDestroy() {
		
		EndListeningToInputEvents();

	}
	
	void BeginListeningToInputEvents() {
		
		if (inputControllers == null) {
			
			return;
			
		}
		
		foreach (var inputController in inputControllers) {
			
			inputController.ThrowRecognized += InputControllerThrowRecognized;
			
		}

	}
	
	/// <summary>
	/// ShotInputController raises this before calling Player.Throw, so CanThrow reflects the
	/// player's state before this throw. Hit is the nearest InputRaycastTarget under the finger.
	/// </summary>
	public void InputControllerThrowRecognized(InputControllerEventArgs args) {
		
		// Only respond to valid touches.
		if (args == null || aimingIndicatorPrefab == null || !args.InputController.Player.CanThrow) {
			
			return;
			
		}
		
		// Spawn an aiming indicator.
		Instantiate(aimingIndicatorPrefab, args.Hit.point, Quaternion.identity);

	}
	
	void EndListeningToInputEvents() {
		
		if (inputControllers == null) {

			return;

		}
		
		foreach (var inputController in inputControllers) {

			inputController.ThrowRecognized -= InputControllerThrowRecognized;

		}

	}
	
}
