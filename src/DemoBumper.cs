/*
 * Pushes a Player-tagged object away when it hits the side, plays a sound while the demo is
 * playing, and replays a squash-and-spring scale tween on the first child.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 反弹蹦床，玩家碰到后会往四周蹦跳
/// </summary>
public class DemoBumper : BaseMonoBehaviour 
{
	public float force = 1;	//反弹弹力

	private Transform mChild;
	private Tweener mTween;

	void Start()
	{
		mChild = mTrans.GetChild(0);
	}

	/// <summary>
	/// 水果碰撞之后的处理
	/// </summary>
	/// <param name="collision">Collision.</param>
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.IsTagOf("Player"))
		{
			Vector3 dir = mTrans.InverseTransformPoint(collision.transform.position);
			
			// Hits more than 0.6 local units above or below centre, such as landing on top, get no
			// push.
			if(dir.y.Abs() > 0.6f)
			{
				return;
			}

			if(GlobalSingleton<AudioManager>.Instance != null && SceneSingleton<DemoManager>.Instance.isPlaying)
			{
				GlobalSingleton<AudioManager>.Instance.PlaySound("bumper", false, 1f);
			}

			dir.y = 0;
			dir = dir.normalized;
			collision.rigidbody.AddForce(mTrans.TransformDirection(dir) * force, ForceMode.Impulse);
		
			if(mTween != null)
			{
				mTween.Kill();
			}

			mTween = mChild.SetScale(new Vector3(0.85f, 1, 0.85f)).DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
		}
	}
}
