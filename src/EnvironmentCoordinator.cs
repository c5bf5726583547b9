/*
 * Loads the environment scene that matches the current quality level. On Awake it finds the
 * setting whose Level equals the EnvironmentQualityController's level and applies that setting's
 * Unity quality index. It then additively loads the scene named SceneBaseName plus the setting's
 * suffix, and raises FinishedLoadingScene once the load completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnvironmentQualityController))]
public class EnvironmentCoordinator : MonoBehaviour 
{
	public event Action<EnvironmentCoordinator> FinishedLoadingScene;
	[SerializeField] private List<EnvironmentQualitySetting> qualitySettings;
	
	public virtual string SceneBaseName
	{
		// By default the base name comes from the selected difficulty's environment scene;
		// subclasses may replace it.
		get 
		{
			GameplayOptions options = GameplayOptions.SharedOptions;
			GameplayConfig config = GameplayConfig.SharedConfig;
			GameplayDifficultyConfig difficultyConfig = options.GetSelectedDifficultyConfig(config);

			return difficultyConfig.EnvironmentSceneName;
		}
	}
	
	public List<EnvironmentQualitySetting> QualitySettings
	{
		get { return qualitySettings; }
		set { qualitySettings = value; }
	}
	
	public EnvironmentQualityController QualityController
	{
		get { return GetComponent<EnvironmentQualityController>(); }
	}
	
	public void Awake()
	{
		LoadScene();
	}
	
	private void LoadScene()
	{
		EnvironmentQualitySetting currentSetting = GetCurrentQualitySetting();
		// Without a matching setting, nothing is loaded and FinishedLoadingScene never fires.
		if (currentSetting == null)
		{
			return;
		}
		
		UnityEngine.QualitySettings.SetQualityLevel(currentSetting.QualitySettingsIndex);
		StartCoroutine(LoadEnvironment(currentSetting));
	}

	private IEnumerator LoadEnvironment(EnvironmentQualitySetting currentSetting)
	{
		// With base name Stadium and suffix _Low, the scene loaded is Stadium_Low.
		AsyncOperation asyncLoadOperation = Application.LoadLevelAdditiveAsync(SceneBaseName + currentSetting.SceneSuffix);
		while (asyncLoadOperation != null && !asyncLoadOperation.isDone)
		{
			// Checks once per frame. A null operation skips the wait and notifies at once.
			yield return 0;
		}
		
		EventUtilities.Notify(FinishedLoadingScene, this);
	}
	
	private EnvironmentQualitySetting GetCurrentQualitySetting()
	{
		EnvironmentQualityController controller = QualityController;
		if (QualitySettings == null || controller == null)
		{
			return null;
		}
		
		foreach (EnvironmentQualitySetting setting in QualitySettings)
		{
			if (setting.Level == controller.CurrentLevel)
			{
				return setting;
			}
		}
		return null;
	}
}
