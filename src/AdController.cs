/*
 * Holds an inspector list of ad configs, each a texture plus a URL, and steps through them in a
 * loop that starts again at the beginning, while a separate default config can be opened directly.
 * The controller is fetched as a shared instance loaded by name, and CurrentConfig reads the
 * position of one enumerator that MoveNextConfig advances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AdConfig {
	[SerializeField]
	private Texture adTexture;

	[SerializeField]
	private string adUrl;

	public Texture AdTexture {
		get {
			return adTexture;
		}
	}

	public string AdUrl {
		get {
			return adUrl;
		}
	}
}

public class AdController : MonoBehaviour
{
	#region Singleton
	private static AdController sharedController;

	public static string SharedControllerName = "AdControllerAndroid";

	public static AdController SharedController {
		get {
			if (sharedController == null) {
				sharedController = SingletonUtility.LoadSingleton<AdController>(SharedControllerName);
			}
			return sharedController;
		}
	}
	#endregion

	[SerializeField]
	private AdConfig defaultConfig;

	[SerializeField]
	private List<AdConfig> configs;

	private IEnumerator<AdConfig> configEnumerator;

	public AdConfig DefaultConfig {
		get {
			return defaultConfig;
		}
	}

	public List<AdConfig> Configs {
		get {
			return configs;
		}
	}

	/// <summary>
	/// Created on first read and moved onto the first element, so CurrentConfig is valid without a
	/// prior MoveNextConfig; with an empty list Current stays null. Changing Configs after this
	/// point makes the next MoveNext throw.
	/// </summary>
	private IEnumerator<AdConfig> ConfigEnumerator {
		get {
			if (configEnumerator == null) {
				configEnumerator = Configs.GetEnumerator();
				configEnumerator.MoveNext();
			}
			return configEnumerator;
		}
	}

	public AdConfig CurrentConfig {
		get {
			return ConfigEnumerator.Current;
		}
	}

	public void VisitDefaultUrl() {
		VisitUrl(DefaultConfig);
	}

	public void VisitUrl(AdConfig config) {
		if (config == null) {
			return;
		}
		string url = config.AdUrl;
		Debug.Log(">>> VisitUrl about to open URL " + url);
		Application.OpenURL(url);
	}

	/// <summary>
	/// Wraps to the start: with three configs the position goes 0, 1, 2, then MoveNext fails and
	/// Reset plus MoveNext land on 0 again.
	/// </summary>
	public void MoveNextConfig() {
		bool hasNext = ConfigEnumerator.MoveNext();
		if (!hasNext) {
			ConfigEnumerator.Reset();
			ConfigEnumerator.MoveNext();
		}
	}
}
