/*
 * Static bridge from C# to a Java toolkit object that exists only on Android. Init creates that
 * object once and hands it the name of a GameObject. The alert method then fetches the current
 * Unity activity and forwards it with the title, message and button labels. Until Init runs, the
 * Java object stays null and alert calls do nothing.
 */
using UnityEngine;

public class NativeToolkitBinding {
	/// <summary>
	/// Shared by all calls; each Android use checks it for null first.
	/// </summary>
	private static AndroidJavaObject nativeToolkitObject;
	
	public static void Init(string gameObjectName) {
		
		switch (Application.platform) {
		case RuntimePlatform.Android:
			
			nativeToolkitObject = new AndroidJavaObject("com.brinotec.binding.NativeToolkit");
			if (nativeToolkitObject != null) {
				nativeToolkitObject.Call("initialize", gameObjectName);
			}
			
			break;
		case RuntimePlatform.IPhonePlayer:
			break;
		default:
			break;
		}
	}
	
	public static void showAlertWithTitleMessageAndButton(string title, string message, string buttonTitle) {
		
		switch (Application.platform) {
		case RuntimePlatform.Android:
			break;
		case RuntimePlatform.IPhonePlayer:
			
			break;
		default:
			break;
		}
	}
	
	// Android
	public static void showAlertWithTitleMessageAndButtons(string title, string message, string[] buttons) {
		
		switch (Application.platform) {
		case RuntimePlatform.Android:
			
			// Obtaining Activity
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				
				// Both Java references are disposed as their using blocks end, after the Java call
				// has returned.
				using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				
					if (nativeToolkitObject != null) {
						nativeToolkitObject.Call("showAlertWithTitleMessageAndButtons", activity, title, message, buttons);
					}
				}
				
			}
			break;
		case RuntimePlatform.IPhonePlayer:
			
			break;
		default:
			break;
		}
	}
}
