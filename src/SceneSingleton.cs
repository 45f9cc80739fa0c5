using UnityEngine;

/// <summary>
/// One instance per scene, registered in Awake and cleared when it is destroyed. Instance is null
/// while none exists: it is never created on demand.
/// </summary>
public class SceneSingleton<T> : BaseMonoBehaviour where T : SceneSingleton<T>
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
		mInstance = (T)this;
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
