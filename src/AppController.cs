using UnityEngine;

public class AppController : MonoBehaviour {
	public string NextSceneName;

	public void Awake() {

		DontDestroyOnLoad(this);
	}

	// Use this for initialization
	public void Start () {
		GameCenterCoordinator.SharedCoordinator.Authenticate();
		AdvertisementCoordinator.SharedCoordinator.Initialize();
		InitializeFlurry();

		Application.LoadLevel(NextSceneName);
	}

	private void InitializeFlurry() {
		string appKey = null;
		#if UNITY_IPHONE
		appKey = "YOUR_FLURRY_IOS_APP_KEY";
		#endif

		#if UNITY_ANDROID
		appKey = "YOUR_FLURRY_ANDROID_APP_KEY";
		#endif

		if (appKey != null && appKey != string.Empty) {
			FlurryBinding.startSession(appKey);
		}
	}
	

}
