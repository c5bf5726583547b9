/*
 * Switches scenes through an intermediate loading scene: StartLoading asynchronously loads the
 * loading scene after 0.25 s and NextSceneName after LoadingDelay. NextSceneName is read only when
 * the delayed load fires, so it must be set by then.
 */
using UnityEngine;

public class LoadingController : MonoBehaviour
{
	#region Singleton Implementation
	private static LoadingController sharedController;

	public static string SharedControllerPrefabName = "Lite Loading Controller";

	public static LoadingController SharedController {
		get {
			if (sharedController == null) {
				sharedController = SingletonUtility.LoadSingleton<LoadingController>(SharedControllerPrefabName);
			}
			return sharedController;
		}
	}
	#endregion

	[SerializeField]
	private float loadingDelay;

	[SerializeField]
	private string loadingSceneName;

	public float LoadingDelay {
		get {
			return loadingDelay;
		}
	}

	public string LoadingSceneName {
		get {
			return loadingSceneName;
		}
	}

	public string NextSceneName {
		get;
		set;
	}

	public void StartLoading() {
		// With LoadingDelay above 0.25 s the loading scene is requested first; a smaller delay
		// reverses the order.
		Invoke("LoadLevel", LoadingDelay);
		Invoke("LoadLoadingScene", 0.25f);
	}

	private void LoadLoadingScene() {
		Application.LoadLevelAsync(LoadingSceneName);
	}

	private void LoadLevel() {
		Application.LoadLevelAsync(NextSceneName);
	}
}
