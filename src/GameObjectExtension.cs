using UnityEngine;

/// <summary>
/// GameObject helpers, called as extensions (Active also statically).
/// </summary>
public static class GameObjectExtension
{
	/// <summary>
	/// SetActive that ignores a missing object.
	/// </summary>
	public static GameObject Active(this GameObject go, bool active = true)
	{
		if (go != null)
			go.SetActive(active);
		return go;
	}

	/// <summary>
	/// A null or empty tag always yields false, as ComponentExtension.IsTagOf.
	/// </summary>
	public static bool IsTagOf(this GameObject go, string tag)
	{
		return !string.IsNullOrEmpty(tag) && tag.Equals(go.tag);
	}

	/// <summary>
	/// Instantiates the prefab at resPath as a child of go.
	/// </summary>
	public static GameObject AddChild(this GameObject go, string resPath)
	{
		return NGUITools.AddChild(go, ResCenter.LoadPrefab(resPath));
	}

	public static void ActiveAll<T>(this T[] arr, bool active) where T : Component
	{
		if (arr == null)
			return;
		for (int i = 0; i < arr.Length; i++)
		{
			if (arr[i] != null)
				arr[i].gameObject.SetActive(active);
		}
	}
}
