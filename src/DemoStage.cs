/*
 * The tilting stage for the demo. StartDemo allows rotation only after mTime + 1 = 2.5 seconds.
 * RotateStage adds a raw delta to the tilt. SetStageRotate moves 1/11.25 of the way toward a
 * target. Both start the drop on the first input and ignore input once play has ended. Both clamp
 * the total tilt to ±45 degrees per axis and apply only the clamped change to the Euler angles.
 */
using UnityEngine;
using DG.Tweening;

public class DemoStage : BaseMonoBehaviour
{
	DemoManager mDemo;

	Vector2 mTemp;
	Vector2 mTotal;

	Vector3 mCenter = Vector3.zero;

	float mMaxAngle = 45;
	float mL;
	float mD;
	float mTime = 1.5f;

	bool mCanRotate = false;
	bool mIsSpecial;

	void Start()
	{
		mDemo = SceneSingleton<DemoManager>.Instance;

		// Stages named with the "Stage_10" prefix limit each step to a length of 3.
		mIsSpecial = this.name.StartsWith("Stage_10");


		// With no GameManager in the scene, the stage starts the demo by itself.
		if (SceneSingleton<GameManager>.Instance == null)
			StartDemo();
	}

	public void StartDemo()
	{
		Invoke("Complete", mTime + 1f);

		if (SceneSingleton<DemoManager>.Instance != null)
			SceneSingleton<DemoManager>.Instance.StartDemo();
		else
			GetComponent<DemoManager>().StartDemo();
	}

	public void RotateStage(Vector2 delta)
	{
		if (!mCanRotate)
			return;

		mDemo.StartDrop();

		if (!mDemo.isPlaying)
			return;

		if (mIsSpecial && delta.sqrMagnitude > 9f)
			delta = delta.normalized * 3f;

		// Only the change that survives clamping is applied; for example a total of 40 plus 10
		// clamps to 45, so Rotate receives 5.
		mTemp = mTotal;
		mTotal += delta;
		mTotal.x = mTotal.x.Clamp(-mMaxAngle, mMaxAngle);
		mTotal.y = mTotal.y.Clamp(-mMaxAngle, mMaxAngle);
		mTemp = mTotal - mTemp;

		Rotate(mTemp);
	}

	public void SetStageRotate(Vector2 ro)
	{
		if (!mCanRotate)
			return;

		mDemo.StartDrop();

		if (!mDemo.isPlaying)
			return;

		// For example a target of 45 from a total of 0 moves 4 degrees this call.
		Vector2 d = (ro - mTotal) * (1f/11.25f);
		if (mIsSpecial && d.sqrMagnitude > 9f)
			d = d.normalized * 3f;
		
		mTemp = mTotal;
		mTotal += d;
		mTotal.x = mTotal.x.Clamp(-mMaxAngle, mMaxAngle);
		mTotal.y = mTotal.y.Clamp(-mMaxAngle, mMaxAngle);
		mTemp = mTotal - mTemp;

		Rotate(mTemp);
	}

	void Rotate(Vector2 delta)
	{
		// Input x tilts around the negative z axis and input y tilts around the x axis.
		mTrans.eulerAngles += new Vector3(delta.y, 0, -delta.x);
	}

	public void SetCenter(Vector3 v)
	{
		mCenter = v;
		// Stores the center and passes the tween a point 24 units below it, the center itself, and
		// mTime with a quadratic ease-in.
		mTrans.DOMoveNew(mCenter - Vector3.up * 24, mCenter, mTime).SetEase(Ease.InQuad);
	}

	public void Complete()
	{
		mCanRotate = true;
	}
}
