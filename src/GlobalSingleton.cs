using UnityEngine;

/// <summary>
/// Kept across scene loads. The first live instance wins; a later one removes its own GameObject.
/// Instance is null while none exists: it is never created on demand.
/// </summary>
public class GlobalSingleton<T> : BaseMonoBehaviour where T : GlobalSingleton<T>
{
	private static T mInstance;

	public static T Instance
	{
		get
		{
			UnityEngine.Object obj = mInstance;
			return obj == null ? null : mInstance;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		if (Instance != null && !ReferenceEquals(mInstance, this))
		{
			Destroy(gameObject);
			return;
		}
		mInstance = (T)this;
		DontDestroyOnLoad(gameObject);
		InitOnAwake();
	}

	protected virtual void InitOnAwake()
	{
	}

	protected virtual void OnDestroy()
	{
		if (ReferenceEquals(mInstance, this))
			mInstance = null;
	}
}
