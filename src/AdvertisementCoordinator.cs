/*
 * Provides one lazily loaded shared instance that, on Initialize, sets up the ad binding with a
 * single network, registers two identifiers for it and starts it.
 */
using UnityEngine;

public class AdvertisementCoordinator : MonoBehaviour {

	private static AdvertisementCoordinator sharedCoordinator;

	public static string SharedCoordinatorName = "Advertisement Coordinator";
	public static AdvertisementCoordinator SharedCoordinator
	{
		get
		{
			// The instance is loaded on first access, and again if the cached one was destroyed,
			// since Unity's == treats destroyed objects as null.
			if(sharedCoordinator == null)
			{
				sharedCoordinator = SingletonUtility.LoadSingleton<AdvertisementCoordinator>(AdvertisementCoordinator.SharedCoordinatorName);
			}

			return sharedCoordinator;
		}
	}

	public void Initialize()
	{
		AdvertisementBinding.AvailableNetworkNames[] initializationNetworks = new AdvertisementBinding.AvailableNetworkNames[]{
			AdvertisementBinding.AvailableNetworkNames.admob,
		};
		AdvertisementBinding.Initialize(initializationNetworks);

		string[] admobIDs = new string[]{"YOUR_ADMOB_ID_1", "YOUR_ADMOB_ID_2"};
		AdvertisementBinding.Register(AdvertisementBinding.AvailableNetworkNames.admob, admobIDs);

		AdvertisementBinding.Start();

	}
}
