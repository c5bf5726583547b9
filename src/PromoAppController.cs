/*
 * Opens a promotional link chosen by runtime platform from an inspector list of platform and URL
 * pairs, using a shared instance loaded by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PromoAppConfig
{
	[SerializeField]
	private RuntimePlatform platform;

	[SerializeField]
	private string url;

	public RuntimePlatform Platform {
		get {
			return platform;
		}
	}

	public string Url {
		get {
			return url;
		}
	}
}

public class PromoAppController : MonoBehaviour
{
	#region Singleton implementation
	private static PromoAppController sharedController;

	public static string SharedControllerName = "PromoApp Controller";

	public static PromoAppController SharedController {
		get {
			if (sharedController == null) {
				sharedController = SingletonUtility.LoadSingleton<PromoAppController>(SharedControllerName);
			}
			return sharedController;
		}
	}
	#endregion

	[SerializeField]
	private List<PromoAppConfig> configs;

	public List<PromoAppConfig> Configs {
		get {
			return configs;
		}
	}

	public void VisitUrlForPlatform(RuntimePlatform platform) {
		Debug.Log(">>> [VisitUrlForPlatform]: platform = " + platform);
		string url = null;
		// The first config whose platform matches wins, so later duplicates are ignored; with no
		// match no URL is opened.
		foreach (PromoAppConfig config in configs) {
			if (config.Platform == platform) {
				url = config.Url;
				break;
			}
		}

		if (url != null) {
			Debug.Log(">>> [VisitUrlForPlatform]: about to open url = " + url);
			Application.OpenURL(url);
		}
	}
}
