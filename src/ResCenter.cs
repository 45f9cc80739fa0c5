using UnityEngine;

/// <summary>
/// Loads prefabs from Resources. A missing path gives null rather than an error.
/// </summary>
public static class ResCenter
{
	public static GameObject LoadPrefab(string path)
	{
		return Resources.Load<GameObject>(path);
	}

	public static GameObject InstantiateRes(string path)
	{
		GameObject prefab = LoadPrefab(path);
		if (prefab == null)
			return null;
		return Object.Instantiate(prefab) as GameObject;
	}
}
