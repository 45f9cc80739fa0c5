using UnityEngine;

/// <summary>
/// A SceneSingleton kept across scene loads. The first live instance wins; a later one removes its
/// own GameObject. Instance is null while none exists: it is never created on demand.
/// </summary>
public class GlobalSingleton<T> : SceneSingleton<T> where T : GlobalSingleton<T>
{
	protected override void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}
}
