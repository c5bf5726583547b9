/*
 * Starts loading the playing scene of the selected gameplay mode through the shared loading
 * controller; the scene name is null when no mode config is selected.
 */
using UnityEngine;

public class IntroUICoordinator : MonoBehaviour
{
	#region properties
	public string PlayingSceneName
	{
		get {
			GameplayModeConfig modeConfig = GameplayOptions.SharedOptions.GetSelectedModeConfig(GameplayConfig.SharedConfig);
			
			if (modeConfig == null)
			{
				return null;
			}
			
			return modeConfig.PlayingSceneName;
		}
	}
	#endregion
	
	// Public methods
	#region methods
	public void BeginLoadingGame()
	{
		LoadingController loadingController = LoadingController.SharedController;
		// The scene name must be set before StartLoading is called.
		loadingController.NextSceneName = PlayingSceneName;
		loadingController.StartLoading();
	}
	#endregion
}
