/*
 * Spins its rigidbody about its own up axis at speed degrees per second while the demo is playing,
 * and zeroes the spin otherwise.
 */
using UnityEngine;

public class DemoRotater : MonoBehaviour
{
	public float speed = 180f;

	DemoManager mDemo;
	Rigidbody mBody;
	Transform mTrans;
	float mSpeed;

	void Start()
	{
		mDemo = SceneSingleton<DemoManager>.Instance;
		mBody = rigidbody;
		mTrans = transform;
		// angularVelocity is in radians per second, so the default 180 becomes about 3.14.
		mSpeed = speed * Mathf.Deg2Rad;
	}

	void FixedUpdate()
	{
		if (mDemo.isPlaying)
		{
			mBody.angularVelocity = mTrans.up * mSpeed;
		}
		else
		{
			mBody.angularVelocity = Vector3.zero;
		}
	}
}
