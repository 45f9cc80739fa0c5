/*
 * Drives the player ball: it spends a juice meter as the ball travels across the stage, paints
 * splats onto stage surfaces on hard downward landings, and reacts to level triggers. Update
 * measures horizontal travel in stage space to drain juice. FixedUpdate detects fast impacts and
 * plays effects, sounds and vibration, painting through the brush. Interval and End triggers
 * freeze the body through Sleep, snap the ball onto the trigger's vertical axis and pass progress
 * to the game and prefs managers. SetPos uses the material that ChangeCharacter sets, so a
 * character must be chosen before the ball is placed.
 */
using UnityEngine;
using Es.InkPainter;
using DG.Tweening;

public class PlayerCtrl : BaseMonoBehaviour 
{
	public Brush brush;

	[HideInInspector] public PlayerState state;

	private GameManager mGame;
	private PrefsManager mPrefs;
	private AudioManager mAudio;

	private Rigidbody mBody;
	private Vector3 mPos 			= Vector3.zero;
	private Vector3 mLastPos 		= Vector3.zero;
	private Vector3 mDst			= Vector3.zero;
	private InkCanvas mCanvas;
	private RaycastHit mHit;
	
	private float mMaxJuice 		= 100f;
	private float mCurJuice			= 100f;
	private float mLastUpdateTime	= 0;
	/// <summary>
	/// While painting is possible this is the rounded current juice; otherwise it reports the floor
	/// value mRemainJuice.
	/// </summary>
	public int remainJuice {
		get { return canPaint ? DataExtension.RoundToInt(mCurJuice) : mRemainJuice; }
	}
	/// <summary>
	/// Maps the juice between the floor and the maximum onto 0.2 to 1. With max 100: juice 100
	/// gives 1.6 - 0.6 = 1, and juice 50 gives 0.8 - 0.6 = 0.2, which matches the fallback.
	/// </summary>
	public float fillJuice {
		get { return canPaint ? 1.6f * mCurJuice / mMaxJuice - 0.6f : 0.2f; }
	}
	private int mRemainJuice 		= 50;
	private int mLastRemainJuice	= 100;
	/// <summary>
	/// Juice at or below the floor (half the maximum) cannot paint.
	/// </summary>
	public bool canPaint {
		get { return mCurJuice > mRemainJuice; }
	}
	public Vector3 speed {
		get { return mBody.velocity; }
	}
	
	private bool mIsOnStage			= false;
	private Transform mCache		= null;
	private string mEffect			= "";
	private string mLastEffect		= "";
	private float mLastTime 		= 0;
	private float mLastTriggerTime	= 0;
	private ParticleSystem mScorchEffect;
	private GameObject mCurrent;
	private Material mCurMat;
	private CharacterShadowTest_ObviRia mShadow;

	private void Start()
	{
		mGame	= SceneSingleton<GameManager>.Instance;
		mPrefs	= SceneSingleton<PrefsManager>.Instance;
		mAudio	= GlobalSingleton<AudioManager>.Instance;

		mBody	= rigidbody;
		mShadow = GetComponent<CharacterShadowTest_ObviRia>();
		mShadow.SetLightTrans(mGame.GetBallLightTrans());
		// A saved amount above 100 means the tank was doubled, so the maximum and the floor are
		// doubled to match, as DoubleJuice does.
		mCurJuice = mPrefs.remainJuice;
		if(mCurJuice > 100) {
			mMaxJuice *= 2;
			mRemainJuice *= 2;
		}
	}
	
	private void Update()
	{
		switch(state)
		{
		case PlayerState.Move:
			// Travel is measured in stage-local space with y dropped, so stage rotation and
			// vertical bouncing cost nothing.
			mPos = mGame.stage.InverseTransformPoint(mTrans.position);
			mDst = mPos - mLastPos;
			mDst.y = 0;
			mLastPos = mPos;
			// Example: moving 1.26 units in a level set of 5 levels drains 0.2 juice.
			if(!mGame.isSpecial) mCurJuice -= mDst.magnitude / 1.26f / mPrefs.curLevelSet.levelCount;
			// The UI message and the saved value are throttled to once every 0.2 seconds.
			if(Time.time - mLastUpdateTime > 0.2f) {
				mLastUpdateTime = Time.time;
				MsgCenter.SendMsg("ChangeCurJuice");
				mPrefs.SetRemainJuice(mCurJuice);
			}
			break;
		}
	}

	private bool IsOnStage()
	{
		mIsOnStage = Physics.Raycast(mTrans.position, -mGame.stage.up, out mHit, 0.4f, 512);
		return mIsOnStage;
	}

	private void FixedUpdate()
	{
		switch(state)
		{
		case PlayerState.Move:
			// Only impacts faster than 8 units per second count, with a 0.2 second cooldown
			// between them.
			if(Time.time - mLastTime > 0.2f && mBody.velocity.sqrMagnitude > 64) {
				if(Vector3.Angle(mBody.velocity, -mGame.stage.up) < 30) {	// 防止侧身撞击的bug
					if(IsOnStage()) {
						// Effects and paint need juice above the floor and a Stage-tagged hit, but
						// vibration and sound still play on any ground hit.
						if(canPaint && mHit.transform.IsTagOf("Stage")) {
							// 执行喷涂
							mEffect = "TK_teXiao_diMianBao_01_bai";
							// Fruit numbers not listed keep the default effect set above.
							switch(mPrefs.fruit) {
							case 3 : case 4 : case 5 : case 11 : case 13 : case 15 : case 19 :	// Cherry, Candy, Apple, Candles, Gift, Santa, flower
								mEffect = "TK_teXiao_diMianBao_01_hong";
								break;
							case 1 : case 10 : case 12 : case 18 :		// Yellow, Cake, Icecream, Fried
								mEffect = "TK_teXiao_diMianBao_01_huang";
								break;
							case 0 : case 6 : case 16 : case 20 :		// cuff, Clover, soccer, Cactus
								mEffect = "TK_teXiao_diMianBao_01_lv";
								break;
							case 7 :						// Orange
							case 8 :						// grape
								mEffect = "TK_teXiao_diMianBao_01_zi";
								break;
							}
							// One effect instance is kept: it is reused and replayed when the
							// effect name is unchanged, and replaced when the fruit's effect
							// differs.
							if(mCache == null) {
								mCache = ResCenter.InstantiateRes("Game/Effect/" + mEffect).transform;
								mCache.SetParent(mGame.stage);
								mCache.SetPos(mHit.point).SetLocalEulerAngles(new Vector3(-90, 0, 0));
							}
							else if(mLastEffect.Equals(mEffect)) {
								mCache.SetPos(mHit.point).SetLocalEulerAngles(new Vector3(-90, 0, 0));
								mCache.particleSystem.Play();
							}
							else {
								Tools.DestroyGO(mCache.gameObject);
								mCache = ResCenter.InstantiateRes("Game/Effect/" + mEffect).transform;
								mCache.SetParent(mGame.stage);
								mCache.SetPos(mHit.point).SetLocalEulerAngles(new Vector3(-90, 0, 0));
							}
							mLastEffect = mEffect;
							// The impact splat uses a larger brush, and the scale is then restored
							// to 0.05 for the brush's other uses.
							brush.Scale = 0.09f;
							brush.RotateAngle = Random.Range(0, 360);
							mCanvas = mHit.transform.GetComponent<InkCanvas>();
							mCanvas.Paint(brush, mHit);
							brush.Scale = 0.05f;
						}
						mLastTime = Time.time;
						Platform.Vibrate();
						if(mHit.transform.IsTagOf("Glass")) {
							mAudio.PlaySound("hit_glass");
						}
						else {
							mAudio.PlaySound("hit_ground");
						}
					}
				}
				else if(Physics.Raycast(mTrans.position - 0.1f * mGame.stage.up, mBody.velocity, 0.4f, 512)) {
					mLastTime = Time.time;
					Platform.Vibrate();
				}
			}
			break;
		}
	}

	private void OnTriggerEnter(Collider other) 
	{
		if(state != PlayerState.Move) return;

		if(other.IsTagOf("Interval")) {
			// 过关、保存喷绘度、借宿当前关卡
			if(Time.time - mLastTriggerTime < 0.6f) return;
			mGame.AddPassCount();
			// Flurry
			if(mGame.curLevelID <= 100) {
				Flurry.LogEvent("Part", "win_a", mGame.curLevelID);
			}
			else if(mGame.curLevelID <= 200) {
				Flurry.LogEvent("Part", "win_b", mGame.curLevelID);
			}
			else {
				Flurry.LogEvent("Part", "win_c", mGame.curLevelID);
			}
			mLastTriggerTime = Time.time;
			Sleep();
			// Zeroing x and z in the trigger's space centres the ball on the trigger's axis while
			// keeping its height.
			var pos = other.transform.InverseTransformPoint(mTrans.position);
			pos.x = 0; pos.z = 0;
			mTrans.position = other.transform.TransformPoint(pos);
			// This snapshot becomes the lower bound that RefillJuice restores.
			mLastRemainJuice = remainJuice;
			mGame.ForceRevertStage();
		}
		else if(other.IsTagOf("End")) {
			mGame.AddPassCount();
			// Flurry
			if(mGame.curLevelID <= 100) {
				Flurry.LogEvent("Part", "win_a", mGame.curLevelID);
			}
			else if(mGame.curLevelID <= 200) {
				Flurry.LogEvent("Part", "win_b", mGame.curLevelID);
			}
			else {
				Flurry.LogEvent("Part", "win_c", mGame.curLevelID);
			}
			Sleep();
			var pos = other.transform.InverseTransformPoint(mTrans.position);
			pos.x = 0; pos.z = 0;
			mTrans.position = other.transform.TransformPoint(pos);
			// The leftover juice is banked before the level advances, and the saved meter restarts
			// at 100.
			mPrefs.AddJuice(remainJuice);
			mPrefs.NextLevel();
			mPrefs.SetRemainJuice(100f);
			// The name string must match the LevelClear method for the delayed call to run.
			Invoke("LevelClear", 0.9f);
		}
	}

	private void LevelClear() {
		SceneSingleton<UIManager>.Instance.LevelClear();
	}

	public void WakeUp()
	{
		if(mBody.IsSleeping()) mBody.WakeUp();
	}

	/// <summary>
	/// Making the body kinematic and setting the Sleep state stops movement, juice drain, impact
	/// handling and trigger handling until SetPos and a new state are applied.
	/// </summary>
	public void Sleep()
	{
		mGame.StopAudioRoll();
		mBody.useGravity = false;
		mBody.isKinematic = true;
		mBody.Sleep();
		state = PlayerState.Sleep;
	}

	public void Disappear()
	{
		Sleep();
		// Parks the sleeping ball far above the scene.
		mTrans.SetPosY(8192f);
	}

	public void Dead()
	{
		// Only the state changes here; the body keeps its physics settings.
		state = PlayerState.Sleep;
	}

	public void Scorch()
	{
		// The scorch effect is created once, parented to the ball and replayed on later calls.
		if(mScorchEffect == null) {
			var t = Tools.InstantiateRes("Game/Effect/effect_shaoHui").transform;
			t.SetParent(transform);
			t.ResetLocalPos();
			t.SetLocalEulerAngles(new Vector3(-90, 0, 0));
			mScorchEffect = t.particleSystem;
		}
		mScorchEffect.Play();
		float f = 0;
		// Tweens the material's _Index from 0 to 0.8 over 0.5 seconds; SetPos sets it back to 0.
		DOTween.To(()=> f, x => f = x, 0.8f, 0.5f).OnUpdate(()=> mCurMat.SetFloat("_Index", f));
	}

	public void ResetPos(Vector3 pos)
	{
		mTrans.ResetEulerAngles();
		SetPos(pos);
	}

	public void SetPos(Vector3 pos)
	{
		mCurMat.SetFloat("_Index", 0);
		// Setting the travel baseline to the new position keeps the teleport distance from being
		// counted as movement and draining juice in Update.
		mLastPos = mGame.stage.InverseTransformPoint(pos);
		mTrans.SetPos(pos);
		mBody.useGravity = true;
		mBody.isKinematic = false;
		mBody.velocity = Vector3.zero;
		mBody.angularVelocity = Vector3.zero;
		mBody.WakeUp();
	}

	public void ChangeCharacter(int i)
	{
		// An index past the end of the fruit list is ignored and leaves the current character in
		// place.
		if(i >= Data.FruitList.Count) return;
		if(mCurrent != null) {
			Tools.DestroyGO(mCurrent);
		}
		mCurrent = ResCenter.InstantiateRes("Game/Character/" + Data.FruitList[i].name);
		// The material is read from the new model so that Scorch and SetPos act on the current
		// character.
		mCurMat = mCurrent.renderer.material;
		mCurrent.transform.SetParentAndReset(mTrans);
		brush.Color = Data.FruitList[i].paintColor;
		mPrefs.SetFruit(i);
	}

	private Vector3[] mDirs;
	private float mOffset;
	private int mI;
	private void PaintSide()
	{
		// Eight horizontal directions around the stage: the four axes and the four diagonals
		// between them, in order around the ball.
		mDirs = new Vector3[]{mGame.stage.forward, mGame.stage.forward + mGame.stage.right, mGame.stage.right, mGame.stage.right - mGame.stage.forward,
			-mGame.stage.forward, -mGame.stage.forward - mGame.stage.right, -mGame.stage.right, mGame.stage.forward - mGame.stage.right};
		// Stops at the first direction that paints, so at most one side splat is made per call.
		for(mI = 0; mI < mDirs.Length; mI++) {
			if(PaintDir(mDirs[mI])) {
				break;
			}
		}
	}

	private bool PaintDir(Vector3 dir)
	{
		// The ray starts slightly below the centre and reaches 0.4 units; the hit must be tagged
		// Stage and have an InkCanvas on it or a child.
		if(Physics.Raycast(mTrans.position - 0.08f * mGame.stage.up, dir, out mHit, 0.4f, 512) && mHit.transform.IsTagOf("Stage")) {
			mCanvas = mHit.transform.GetComponentInChildren<InkCanvas>();
			if(mCanvas != null) {
				// 执行喷涂
				brush.RotateAngle = Random.Range(0, 360);
				mCanvas.Paint(brush, mHit);
				return true;
			}
		}
		return false;
	}

	public void NextLevel()
	{
		// Restores the undoubled values: maximum 100 and floor 50.
		mMaxJuice 		= 100f;
		mRemainJuice 	= 50;
		mCurJuice 		= mMaxJuice;
		mLastRemainJuice= (int)mMaxJuice;
	}
	
	private GameObject mEffectAward;
	public void DoubleJuice()
	{
		// Reports the juice before doubling. Scaling the maximum, the current juice and the floor
		// together leaves fillJuice unchanged.
		MsgCenter.SendMsg("AddJuice", remainJuice);
		mMaxJuice *= 2;
		mCurJuice *= 2;
		mRemainJuice *= 2;

		if(mEffectAward == null) {
			mEffectAward = NGUITools.AddChild(mGO, Resources.Load<GameObject>("Game/Effect/effect_daoJu_jiangLiBao_qiu"));
			mEffectAward.layer = 0;
		}
		mEffectAward.particleSystem.Play();
	}

	public void RefillJuice()
	{
		// Example: with a level count of 4 and curStep 3, the cost is (10 - 2 * 2) * 3 = 18, so a
		// maximum of 100 refills to 82 unless the snapshot from the last Interval is higher.
		mCurJuice = Mathf.Max(mLastRemainJuice, mMaxJuice - (10 - (mPrefs.curLevelSet.levelCount - 2) * 2) * mGame.curStep);
	}
	/// <summary>
	/// Same formula as RefillJuice, but it only returns the value.
	/// </summary>
	public float GetRefillJuice()
	{
		return Mathf.Max(mLastRemainJuice, mMaxJuice - (10 - (mPrefs.curLevelSet.levelCount - 2) * 2) * mGame.curStep);
	}

	public void EnableShadow(bool flag) {
		if(mShadow != null) {
			mShadow.EnableProjector(flag);
		}
	}

	public void SetCastDst(bool isShort = false) {
		if(mShadow != null) {
			if(isShort) {
				mShadow.ShortCastingDistance();
			}
			else {
				mShadow.RevertCastingDistance();
			}
		}
	}

	public void ToDemoState() {
		mTrans.SetPos(1024 * Vector3.up);
	}
	
	public void AddCurJuice(float juice) {
		// Juice below the floor is first raised to the floor, so the added amount is usable for
		// painting. Example: 40 juice with floor 50 plus 10 gives 60.
		if(!canPaint) {
			mCurJuice = mRemainJuice;
		}
		mCurJuice += juice;
	}
}
