/*
 * Returns a component from a scene object with the given name. When none exists, it instantiates
 * the prefab of that name from Resources/Prefabs and keeps it across scene loads.
 */
using System;
using UnityEngine;

public static class SingletonUtility
{
	public const string PrefabFolder = "Prefabs/";

	public static ComponentType LoadSingleton<ComponentType>(string prefabName)
		where ComponentType : Component
	{
		var singletonGameObject = GameObject.Find(prefabName);

		if (singletonGameObject == null)
		{
			return LoadSingletonFromPrefab<ComponentType>(prefabName);
		}

		// Returns null if the found object lacks the component.
		return singletonGameObject.GetComponent<ComponentType>();
	}

	private static ComponentType LoadSingletonFromPrefab<ComponentType>(string prefabName)
		where ComponentType : Component
	{
		var singletonPrefabPath = PrefabFolder + prefabName;
		var singletonPrefab = Resources.Load(singletonPrefabPath) as GameObject;

		if (singletonPrefab == null)
		{
			return null;
		}

		var singletonInstance = UnityEngine.Object.Instantiate(singletonPrefab) as GameObject;

		if (singletonInstance == null)
		{
			return null;
		}

		// Renaming the clone to prefabName lets the next GameObject.Find call return this instance
		// instead of loading another.
		singletonInstance.name = prefabName;
		UnityEngine.Object.DontDestroyOnLoad(singletonInstance);

		return singletonInstance.GetComponent<ComponentType>();
	}
}
