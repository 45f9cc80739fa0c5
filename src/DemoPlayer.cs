/*
 * A falling fruit that leaves paint behind as it moves. Each time it has moved more than 0.1 units
 * since its last stamp, it casts a short ray along the manager's down axis and stamps its brush,
 * randomly rotated, on any InkCanvas it hits. Below y = -200 it freezes and returns itself to
 * DemoManager's pool for reuse.
 */
using UnityEngine;
using DG.Tweening;
using StatisticsTable;
using Es.InkPainter;

public class DemoPlayer : MonoBehaviour
{
	public Brush brush;

	DemoManager mManager;

	int mFruitID = 1;

	Vector3 mLastPaintPos;
	RaycastHit mHit;
	InkCanvas mCanvas;

	bool mIsFreeze;

	#region Property

	public int fruitID {
		get { return mFruitID; }
	}

	#endregion


	void Start()
	{
		mManager = SceneSingleton<DemoManager>.Instance;
		mLastPaintPos = transform.position;
	}
	
	public void Init(int id)
	{
		mFruitID = id;
		// Loads the model named in the fruit table under this object and takes its paint color
		// from the same entry.
		GameObject go = ResCenter.InstantiateRes("Game/Demo/" + Data.FruitList[mFruitID].name);
		go.transform.SetParentAndReset(transform);
		brush.Color = Data.FruitList[mFruitID].paintColor;
	}

	void Update()
	{
		if (mIsFreeze)
			return;
		if (transform.position.y < -200)
		{
			Freeze();
			SceneSingleton<DemoManager>.Instance.AddFruit(this);
			return;
		}

		// A squared distance of 0.01 means the fruit must move more than 0.1 units before it
		// paints again.
		if ((transform.position - mLastPaintPos).sqrMagnitude > 0.01f)
		{
			// The ray reaches only 0.42 units and the mask 1 << 9 tests layer 9 alone.
			if (Physics.Raycast(transform.position, -mManager.transform.up, out mHit, 0.42f, 1 << 9))
			{
				mCanvas = mHit.transform.GetComponent<InkCanvas>();
				if (mCanvas != null)
				{
					brush.RotateAngle = UnityEngine.Random.Range(0, 360);
					mCanvas.Paint(brush, mHit);
					mLastPaintPos = transform.position;
				}
			}
		}
	}

	/// <summary>
	/// Keeps a pooled fruit motionless until Unfreeze restores gravity and dynamics.
	/// </summary>
	public void Freeze()
	{
		mIsFreeze = true;
		rigidbody.Sleep();
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
	}

	public void Unfreeze()
	{
		mIsFreeze = false;
		rigidbody.WakeUp();
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
	}
}
