/*
 * Initializes Data and Phone on start, then turns drag deltas into stage rotation.
 */
using UnityEngine;

public class DemoCtrl : MonoBehaviour 
{
	private DemoStage mStage;

	private void Start()
	{
		Data.Init();
		Phone.Init();
	}

	/// <summary>
	/// 拖拽时会触发此函数。
	/// </summary>
	/// <param name="delta">拖拽的相对坐标.</param>
	private void OnDrag(Vector2 delta)
	{
		// The DPI-scaled delta is multiplied by 0.15 and clamped to [-4, 4] per axis.
		delta = Phone.ScaleVector2ByDpi(delta) * 0.1f * 1.5f;
		delta.x = delta.x.Clamp(-4f, 4f);
		delta.y = delta.y.Clamp(-4f, 4f);
		
		if(mStage == null)
		{
			mStage = SceneSingleton<DemoManager>.Instance.stage;
			
			if(mStage != null)
			{
				mStage.RotateStage(delta);
			}
		}
		else
		{
			mStage.RotateStage(delta);
		}
	}
}
