/*
 * Lazily created singleton MonoBehaviour that wraps the native binding and turns callbacks into C#
 * events. The first read of SharedManager loads a prefab from Resources, instantiates and renames
 * it, then initializes the binding with that name. The alert helpers build button-label arrays and
 * pass them on to the binding. The callback methods raise their matching events only when
 * something has subscribed.
 */
using UnityEngine;
using System;

public class NativeToolkitManager : MonoBehaviour {
	
	private static NativeToolkitManager sharedManager;
	
	// Events
	public event Action AppWillResignActive;
	public event Action AppDidBecomeActive;
	
	public event Action KeyBackPressed;
	
	public event Action<string> AlertButtonClicked;
	public event Action DownloadViewCancelled;
	
	public static NativeToolkitManager SharedManager {
		get {
			if (sharedManager == null) {
				// If the prefab is absent, Resources.Load returns null and Instantiate then
				// throws.
				GameObject prefab = Resources.Load("Prefabs/NativeToolkitPrefab") as GameObject;
				GameObject obj = Instantiate(prefab) as GameObject;
				obj.name = "NativeToolkit";
				
				sharedManager = obj.GetComponent<NativeToolkitManager>();
				
				// Binding initialization
				NativeToolkitBinding.Init(obj.name);
			}
			return sharedManager;
		}
	}
	
	public void ShowInfoAlertView(string title, string message) {
		
		// The trailing null is sent to the binding as part of the array.
		string[] buttons = {
			"OK",
			null
		};
		
		NativeToolkitBinding.showAlertWithTitleMessageAndButtons (title, message, buttons);
		
	}
	
	public void ShowQuestionAlertView(string title, string message) {
		
		string[] buttons = {
			"NO",
			"YES",
			null
		};
		
		NativeToolkitBinding.showAlertWithTitleMessageAndButtons (title, message, buttons);
		
	}
	
	public void Update() {
		// Android native back button
		if(Input.GetKeyDown(KeyCode.Escape) && KeyBackPressed != null) {
			KeyBackPressed();
		}
	}
	
	
	// Events callbacks
	public void applicationWillResignActive(string empty) {
		if (AppWillResignActive != null) {
			AppWillResignActive();
		}
	}
	
	public void applicationDidBecomeActive(string empty) {
		if (AppDidBecomeActive != null) {
			AppDidBecomeActive();
		}
	}
	
	/// <summary>
	/// The index arrives as a string and is forwarded unparsed, so subscribers must convert it.
	/// </summary>
	public void alertViewClickedButtonAtIndex(string buttonIndex) {
		Debug.Log ("alertViewClickedButtonAtIndex: buttonIndex = " + buttonIndex);
		
		if (AlertButtonClicked != null) {
			AlertButtonClicked(buttonIndex);
		}
	}
	
	public void downloadViewCancelled() {
		if (DownloadViewCancelled != null) {
			DownloadViewCancelled();
		}
	}
}
