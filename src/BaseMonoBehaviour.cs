using UnityEngine;

/// <summary>
/// Caches its own Transform and GameObject in Awake, so subclasses that override Awake must call
/// base.Awake() before reading mTrans or mGO.
/// </summary>
public class BaseMonoBehaviour : MonoBehaviour
{
	protected Transform mTrans;
	protected GameObject mGO;

	protected virtual void Awake()
	{
		mTrans = transform;
		mGO = gameObject;
	}
}
