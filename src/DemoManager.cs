/*
 * Runs a timed fruit-drop demo. StartDemo spawns one fruit two seconds later. StartDrop runs on
 * the first stage input and starts a chain of Invoke calls. Each Instantiate spawns a fruit and
 * schedules the next one, using mIntervals indexed by the running count mCount. Fruits that fall
 * out of play come back through AddFruit, and InstantiateFruit reuses one with a matching id
 * before creating a new prefab. Effects are pooled in the same way by name prefix. AddJuice
 * accumulates a score that DemoEnd reports and awards.
 */
using UnityEngine;
using System.Collections.Generic;
using StatisticsTable;
using DG.Tweening;

public class DemoManager : SceneSingleton<DemoManager>
{
	/// <summary>
	/// Delay in seconds before each next spawn; entry mCount-1 is read right after the mCount-th
	/// fruit is created.
	/// </summary>
	float[] mIntervals = new float[] {2f, 0.5f, 0.5f, 2f, 0.5f, 0.5f, 1.5f, 0.5f, 1, 0.5f, 0.3f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.2f, 0.5f, 1, 1, 0.5f, 0.5f, 0.4f, 0.4f, 0.2f, 0.2f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 1.5f, 1, 1, 0.5f, 0.5f, 0.5f, 0.4f, 0.4f, 0.2f, 0.1f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.2f, 1, 2f};

	bool mIsStart = false;
	bool mIsPlaying = false;
	
	/// <summary>
	/// Counts every fruit spawned, pooled or new, and indexes mIntervals.
	/// </summary>
	int mCount = 0;

	public float juicerInterval = 1.5f;
	public Vector3 centerOffset = Vector3.zero;

	List<GameObject> mGOs = null;
	List<Transform> mEffects = null;
	List<DemoPlayer> mFruits = null;

	int mJuice = 0;

	#region Property

	public DemoStage stage {
		get;
		private set;
	}

	public int juice {
		get { return mJuice; }
	}

	public bool isPlaying {
		get { return mIsPlaying; }
	}
	#endregion
	

	void Start()
	{
		stage = gameObject.GetComponent<DemoStage>();
		mGOs = new List<GameObject>();
		mEffects = new List<Transform>();
		mFruits = new List<DemoPlayer>();
	}

	public void StartDemo()
	{
		Invoke("InstantiateFirst", 2f);
	}

	void InstantiateFirst()
	{
		InstantiateFruit(transform.position + centerOffset + Vector3.up * 14);
	}

	void Instantiate()
	{
		float x = Random.Range(-1.89f, 1.89f);
		// Keeps spawns inside a diamond where |x|+|z| is at most 1.9; for example x=1.5 gives z in
		// [-0.4, 0.4].
		float z = 1.9f - x.Abs();
		InstantiateFruit(transform.position + centerOffset + new Vector3(x, 14, Random.Range(-z, z)));
		// The chain stops once mCount passes the array length, so mIntervals[mCount - 1] is never
		// read past its end.
		if (mCount <= mIntervals.Length)
			Invoke("Instantiate", mIntervals[mCount - 1]);
	}

	List<int> mAvailableIds;
	void InstantiateFruit(Vector3 pos)
	{
		int id;

		if (SceneSingleton<PrefsManager>.Instance == null)
			id = Random.Range(0, Data.FruitList.Count);
		else
		{
			// The candidate list is built on the first call and then cached. It skips the fruit
			// currently being unlocked and keeps fruits that are unlocked or in curLimitFruit.
			if (mAvailableIds == null)
			{
				mAvailableIds = new List<int>();
				for (int i = 0, length = SceneSingleton<PrefsManager>.Instance.fruitUnlock.Length; i < length; i++)
				{
					if (SceneSingleton<PrefsManager>.Instance.isFruitUnlock && i == SceneSingleton<PrefsManager>.Instance.curUnlockFruit)
						continue;

					if (SceneSingleton<PrefsManager>.Instance.fruitUnlock[i] || SceneSingleton<PrefsManager>.Instance.curLimitFruit.Contains(i))
						mAvailableIds.Add(i);
				}
				id = mAvailableIds[Random.Range(0, mAvailableIds.Count)];
			}
			else
				id = mAvailableIds[Random.Range(0, mAvailableIds.Count)];
		}
				
		// A pooled fruit with the same id is reused and only needs its physics restored; otherwise
		// a new prefab is created and Init loads its model.
		DemoPlayer player = GetFruit(id);

		if (player == null)
		{
			GameObject go = ResCenter.InstantiateRes("Game/Demo/Fruit");
			mGOs.Add(go);

			player = go.GetComponent<DemoPlayer>();
			player.Init(id);
		}
		else
		{
			player.Unfreeze();
		}


		player.transform.SetPos(pos);
		mCount++;
	}

	public void AddJuice()
	{
		mJuice++;
		if (SceneSingleton<UIManager>.Instance != null)
		{
			SceneSingleton<UIManager>.Instance.uiMain.uiBonus.SetJuice(mJuice);
		}
	}

	/// <summary>
	/// Every rotate input calls this method, but mIsStart makes only the first call wake the first
	/// fruit and start the spawn chain.
	/// </summary>
	public void StartDrop()
	{
		if (mIsStart)
			return;

		mIsStart = true;
		mIsPlaying = true;
		
		if (SceneSingleton<UIManager>.Instance != null)
			SceneSingleton<UIManager>.Instance.uiMain.uiBonus.StartCount();

		
		if (mGOs.Count > 0)
			mGOs[0].rigidbody.WakeUp();

		Invoke("Instantiate", mIntervals[mCount - 1]);
	}
	
	public void TimesUp()
	{
		mIsPlaying = false;
	}

	public void DemoEnd()
	{
		if (SceneSingleton<UIManager>.Instance != null)
		{
			string juiceText = string.Empty;
			// Buckets the score for logging, for example 8 gives "10-", 60 gives "55+" and 23
			// gives "23".
			if (mJuice <= 10)
				juiceText = "10-";
			else if (mJuice >= 55)
				juiceText = "55+";
			else
				juiceText += mJuice;

			if (SceneSingleton<PrefsManager>.Instance.currentLevel <= 100)
				Flurry.LogEvent("bonus", "bonus_" + SceneSingleton<PrefsManager>.Instance.currentLevel, juiceText);

			// Each juice point is worth five, so 23 juice adds 115.
			SceneSingleton<PrefsManager>.Instance.AddJuiceNew(mJuice * 5);

			SceneSingleton<UIManager>.Instance.BonusEnd();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		// Destroys every fruit object this manager created, including pooled ones.
		if (mGOs != null && mGOs.Count > 0)
		{
			for (int i = mGOs.Count - 1; i >= 0; i--)
			{
				GameObject.Destroy(mGOs[i]);
			}
		}

		if (mEffects != null && mEffects.Count > 0)
		{
			for (int i = mEffects.Count - 1; i >= 0; i--)
			{
				// Pooled effects are null-checked because they may already have been destroyed
				// elsewhere.
				if (mEffects[i] != null)
					GameObject.Destroy(mEffects[i].gameObject);
			}
		}
	}
	
	public void AddEffect(Transform trans)
	{
		// Moves the effect to the scene root so it is kept for GetEffect to reuse and is destroyed
		// in OnDestroy.
		trans.parent = null;
		mEffects.Add(trans);
	}
	
	/// <summary>
	/// Returns and removes the first pooled effect whose name starts with the prefix, or null if
	/// none matches; the caller then owns it.
	/// </summary>
	public Transform GetEffect(string name)
	{
		Transform t;
		for (int i = 0, length = mEffects.Count; i < length; i++)
		{
			t = mEffects[i];
			if (t.name.StartsWith(name))
			{
				mEffects.RemoveAt(i);
				return t;
			}
		}
		return null;
	}

	public void AddFruit(DemoPlayer player)
	{
		mFruits.Add(player);
	}

	/// <summary>
	/// Returns and removes the first pooled fruit with this id, so the same fruit cannot be handed
	/// out twice.
	/// </summary>
	public DemoPlayer GetFruit(int id)
	{
		DemoPlayer player = null;
		for (int i = 0, length = mFruits.Count; i < length; i++)
		{
			if (mFruits[i].fruitID == id)
			{
				player = mFruits[i];
				mFruits.RemoveAt(i);
				return player;
			}
		}
		return null;
	}
}
