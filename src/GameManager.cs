/*
 * Runs one play session. Input tilts the stage transform around the player. Each physics tick, the
 * player moves through the Move, Fall, Fly and Sleep states, depending on a cached downward
 * raycast. InitLevel, InitStep, RestartLevel, RestartStep and NextLevel reset the stage pose, the
 * player position and the running tilt mTotal, and tell other objects through MsgCenter messages.
 * After ForceRevertStage while the player sleeps, FixedUpdate levels the stage and lifts the
 * player. Fly then launches the player on a fixed arc, LoadNextStep moves the next step under the
 * landing point, and StartNextStep runs when the flight ends. The class also gates interstitial
 * ads, picks rolling sounds and counts deaths per step for the skip button.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

//游戏管理器
public class GameManager : SceneSingleton<GameManager>
{
    public PlayerCtrl player = null;               //玩家
    public PlayerTrail trail = null;               //轨迹
    public CameraFollow cam = null;                //摄像机
    public Transform stage;                        //关卡

    private UIManager mUI = null;                   //UI管理器
    private PrefsManager mPrefs = null;             //偏好管理器
    private AudioManager mAudio = null;             //音效管理器
    private Stage mStage;

    /// <summary>
    /// Limit for each axis of mTotal, in degrees; both RotateStage and SetStageRotate clamp x and y
    /// to -45..45 on their own.
    /// </summary>
    private float mMaxAngle = 45f;                  //最大倾斜角度
    /// <summary>
    /// A revert spreads -mTotal over this many seconds of fixed steps, so a full 45 degree tilt
    /// unwinds at 450 degrees per second.
    /// </summary>
    private float mRevertTime = 0.1f;               //回正持续时间
    private float mRevertPastTime = 0f;             //回转经过时间
    private float mFallPastTime = 0f;               //落下经过时间

    /// <summary>
    /// Tilt applied to the stage since the last reset. Reverting rotates by -mTotal, so it must
    /// always match what Rotate actually applied, and it is zeroed wherever the stage pose is
    /// reset.
    /// </summary>
    private Vector2 mTotal = Vector2.zero;          //总共倾斜值
    private Vector2 mTemp = Vector2.zero;           //临时倾斜值

    private bool mIsRevert = false;                 //是否立即回转
    private float mFloatTime = 0f;                  //浮空经过时间
    private float mHeight = 13f;                    //玩家位置高度
    /// <summary>
    /// Used instead of mHeight when curLevelSet.level_01 is 8. It also sets the IsOnStage ray
    /// length, 16 + 1 = 17 units.
    /// </summary>
    private float mHeight8 = 16f;
    private float mHeight146 = 9f;
    private RaycastHit mHit;                        //射线碰撞

    /// <summary>
    /// Launch velocity for Fly. With GRAVITY the position at time t is start + FLY_DIR*t -
    /// 0.5*GRAVITY*t*t on y.
    /// </summary>
    private readonly Vector3 FLY_DIR = new Vector3(28f, 25f, 0f);     //初速度方向
    private readonly Vector3 ROTATE_DIR = new Vector3(-2f, 0f, -2f);  //旋转速度方向
    private readonly float GRAVITY = 50f;                             //重力加速度

    private int mDeadCount = 0;
    private int mPassCount = 0;

    private bool mIsHided = false;
    private float mDelay = 0.5f;

    private bool mCanShowAD = false;
    private float mStartTime = 0f;

    private float mLastJudgeTime = 0f;
    private bool mLastJudge = false;

    private float mFlyTime = 0;                 //飞行持续时间
    private Vector3 mStartFlyPos = Vector3.zero;  //起始飞行位置
    private Vector3 mOffset = Vector3.zero;    //飞行误差
    /// <summary>
    /// Flight length in seconds. With 1 s the landing offset is (28, 25 - 25, 0) = (28, 0, 0), so
    /// the player comes down 28 units along x at launch height.
    /// </summary>
    private float mTotalTime = 1f;              //预计时间

    public bool specialInterval
    {
        get
        {
            // deadInterval and startInterval are only true briefly inside RestartLevel and Start.
            // passInterval stays set from the sixth AddPassCount until RestartLevel clears it. All
            // of this counts only past level index 9.
            return (deadInterval || passInterval || startInterval) && mPrefs != null && mPrefs.currentLevel > 9;
        }
    }

    public bool deadInterval
    {
        get;
        private set;
    }

    public bool passInterval
    {
        get;
        private set;
    }

    public bool startInterval
    {
        get;
        private set;
    }

    public Transform curLevel
    {
        get
        {
            // In demo mode the transform comes from the levels array at curLevel rather than
            // currentLevel.
            if (mStage.isDemo)
            {
                return mStage.levels[mStage.curLevel].transform;
            }
            return mStage.currentLevel.transform;
        }
    }

    public bool isSpecial
    {
        get
        {
            return mStage.isSpecial;
        }
    }

    /// <summary>
    /// 当前关卡步数
    /// </summary>
    public int curStep
    {
        get
        {
            return mStage.curStep;
        }
    }

    public int curLevelID
    {
        get
        {
            return mStage.curLevelID;
        }
    }

    /// <summary>
    /// Runs during Awake, so Phone and Data are ready before Start reads Data.FruitList through
    /// InitCharacter.
    /// </summary>
    protected override void InitOnAwake()
    {
        Phone.Init();
        Data.Init();
    }

    void Start()
    {
        canShowAdsBanner = false;
        mUI = UIManager.Instance;
        mPrefs = PrefsManager.Instance;
        mAudio = AudioManager.Instance;
        // The managers and mStage must be cached first, because InitCharacter, InitLevel and
        // InitStageDead all read mPrefs or mStage.
        mStage = stage.GetComponent<Stage>();
        // When hasPassOneHour holds, AddSingleCount is called once and the flag is cleared again
        // at the end of Start.
        startInterval = mPrefs.hasPassOneHour;
        InitAD();
        InitCharacter();
        mStage.InitLevels();
        InitLevel();
        InitStageDead();
        // Start height by level: 16 when level_01 is 8, 9 when it is 146, otherwise 13. LevelStart
        // repeats the same choice.
        if (mPrefs.curLevelSet.level_01 == 8)
        {
            player.transform.MoveY(mHeight8);
        }
        else if (mPrefs.curLevelSet.level_01 == 146)
        {
            player.transform.MoveY(mHeight146);
        }
        else
        {
            player.transform.MoveY(mHeight);
        }
        // Keeps the raised player from falling until GameStart wakes the rigidbody.
        player.rigidbody.Sleep();
        mStartTime = Time.time;
        if (startInterval)
        {
            mPrefs.AddSingleCount();
        }
        startInterval = false;
    }

    void Update()
    {
        // Fires once, 0.5 s after Start. GameStart follows 0.1 s later, so play begins about 0.6 s
        // in.
        if(!mIsHided && Time.time - mStartTime > mDelay)
        {
            mIsHided = true;
            mUI.TryShowUIUnlock();
            Invoke("GameStart", 0.1f);
        }
    }

    void GameStart()
    {
        Platform.HideFakeLoading();
        AudioManager.Instance.PlayMusic(0.65f);
        player.rigidbody.WakeUp();
        UnlockPlayer();
        trail.Move();
    }

    /// <summary>
    /// mLastADTime is when the interval since the last interstitial counts from; mStopCount counts
    /// deaths since then.
    /// </summary>
    float mLastADTime = 0;
    bool mIsADEnabled = false;
    int mStopCount = 0;

    /// <summary>
    /// Returns true only when an interstitial was actually shown. A show is allowed after InitADs
    /// enabled ads and either 30 s have passed or this is at least the third death, and rateShowed
    /// is set. For example, 10 s after an ad with mStopCount 3, it may show. Showing resets the
    /// timer and the count.
    /// </summary>
    public bool ShowAD()
    {
        if (mIsADEnabled && ((Time.unscaledTime - mLastADTime > 30f) || mStopCount > 2))
        {
            mCanShowAD = mPrefs.rateShowed;
        }
        else
        {
            mCanShowAD = false;
        }

        if(mCanShowAD)
        {
            if(Platform.HasAdsReady())
            {
                Platform.ShowAdsInterstitial();
                mLastADTime = Time.unscaledTime;
                mStopCount = 0;
                mCanShowAD = false;
                Flurry.LogEvent("Ad", "ad_page", "adready");
                return true;
            }
            else if (Platform.CheckNetworkAccess())
            {
                Flurry.LogEvent("Ad", "ad_page", "ad");
            }
        }
        return false;
    }

    bool mIsForceRevert = false;
    float mForceRevertPastTime = 0;
    public void ShowVideoAD()
    {
        Platform.ShowVideoAds();
        // Dates the last ad 15 s into the future, so the 30 s rule holds the next interstitial off
        // for 45 s.
        mLastADTime = Time.unscaledTime + 15;
        mStopCount = 0;
        mCanShowAD = false;
    }

    /// <summary>
    /// Time.deltaTime inside FixedUpdate is the fixed step, so every timer here advances per
    /// physics tick.
    /// </summary>
    void FixedUpdate()
    {
        switch (player.state)
        {
            case PlayerState.Move:
                if (IsOnStage())
                {
                    // Each tick unwinds mTotal*dt/0.1. The last tick uses only the remaining time,
                    // so the applied sum equals -mTotal exactly before mTotal is zeroed.
                    if (mIsRevert)
                    {
                        if (mRevertPastTime > Time.deltaTime)
                        {
                            Rotate(-mTotal / mRevertTime * Time.deltaTime);
                            mRevertPastTime -= Time.deltaTime;
                        }
                        else
                        {
                            Rotate(-mTotal / mRevertTime * mRevertPastTime);
                            mRevertPastTime = 0f;
                            mIsRevert = false;
                            mTotal = Vector2.zero;
                        }
                    }

                    // Any grounded tick resets the airborne timer, so only continuous time off the
                    // stage counts.
                    mFloatTime = 0f;
                    UpdateAudio();
                }
                else
                {
                    // Gives 0.2 s of grace before Fall, since IsOnStage caches for 0.1 s and small
                    // bumps would otherwise start a fall.
                    mFloatTime += Time.deltaTime;
                    if (mFloatTime > 0.2f)
                    {
                        player.state = PlayerState.Fall;
                        trail.Move();
                        // The fall timer carries on from the float time. Death at 0.6 s therefore
                        // comes about 0.4 s after entering Fall.
                        mFallPastTime = mFloatTime;
                    }
                    StopAudioRoll();
                }
                break;
            case PlayerState.Fall:
                if (IsOnStage())
                {
                    ToStateMove();
                }
                else
                {
                    mFallPastTime += Time.deltaTime;
                    if (mFallPastTime > 0.6f)
                    {
                        NormalDead();
                    }
                }
                break;
            case PlayerState.Fly:
                mFlyTime += Time.deltaTime;
                // The position is computed directly from elapsed time rather than by physics, plus
                // a fixed spin each tick.
                player.transform.SetPos(mStartFlyPos + (FLY_DIR + 0.5f * GRAVITY * Vector3.down * mFlyTime) * mFlyTime).Rotate(ROTATE_DIR, Space.World);
                break;
            case PlayerState.Sleep:
                // Same stepped unwinding as the Move revert, but only in Sleep and triggered by
                // ForceRevertStage.
                if (mIsForceRevert)
                {
                    if (mForceRevertPastTime > Time.deltaTime)
                    {
                        Rotate(-mTotal / mRevertTime * Time.deltaTime);
                        mForceRevertPastTime -= Time.deltaTime;
                    }
                    else
                    {
                        Rotate(-mTotal / mRevertTime * mForceRevertPastTime);
                        // Parenting the player to the stage while its angles are zeroed carries
                        // the player with that last correction. Unparenting then keeps the new
                        // world pose.
                        player.transform.parent = stage;
                        stage.SetEulerAngles(Vector3.zero);
                        player.transform.parent = null;
                        mForceRevertPastTime = 0f;
                        mIsForceRevert = false;
                        mTotal = Vector2.zero;
                        // Lifts the player 3.9 units over 0.4 s, then signals PlayInterval; Fly
                        // runs 0.43 s after that.
                        player.transform.DOMoveY(player.transform.position.y + 3.9f, 0.4f).
                            OnComplete(() =>
                            {
                                MsgCenter.SendMsg("PlayInterval");
                                Invoke("Fly", 0.43f);
                            });
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 普通死亡
    /// </summary>
    public void NormalDead()
    {
        player.Dead();
        cam.Stop();
        trail.Stop();
        MsgCenter.SendMsg("PlayerDead");
        if(mPrefs.currentLevel < 50)
        {
            Flurry.LogEvent("Level", "level_fail_1", mPrefs.currentLevel + 1);
        }
        else if(mPrefs.currentLevel < 101)
        {
            Flurry.LogEvent("Level", "level_fail_2", mPrefs.currentLevel + 1);            
        }
        if (curLevelID <= 100)
        {
            Flurry.LogEvent("Part", "lose_a", curLevelID);
        }
        else if (curLevelID <= 200)
        {
            Flurry.LogEvent("Part", "lose_b", curLevelID);
        }
        else
        {
            Flurry.LogEvent("Part", "lose_c", curLevelID);
        }
        AddStageDead();
        AddStopCount();
        StopAudioRoll();

        mUI.TryContinue();
    }

    /// <summary>
    /// 烧死
    /// </summary>
    public void ScorchDead()
    {
        // Only in Move, so a hazard touched while the player is in another state does not run
        // NormalDead.
        if (player.state == PlayerState.Move)
        {
            player.Scorch();
            NormalDead();
        }
    }

    /// <summary>
    /// 压死
    /// </summary>
    public void SquashDead()
    {
        if (player.state == PlayerState.Move)
        {
            player.Disappear();
            NormalDead();
        }
    }

    /// <summary>
    /// 触发死
    /// </summary>
    public void TriggerDead()
    {
        if (player.state == PlayerState.Move)
        {
            player.Sleep();
            NormalDead();
        }
    }

    /// <summary>
    /// 判断主角是否在台面上
    /// </summary>
    /// <returns></returns>
    bool IsOnStage()
    {//射线判定 层Stage
        if(Time.time - mLastJudgeTime > 0.1f)
        {
            mLastJudgeTime = Time.time;
            mLastJudge = Physics.Raycast(player.transform.position, -stage.up, out mHit, mHeight8 + 1f, 512);
        }
        return mLastJudge;
    }

    /// <summary>
    /// 起飞
    /// </summary>
    void Fly()
    {
        // Launches only from Sleep; if the state changed during the lift, the delayed Invoke does
        // nothing.
        if (player.state == PlayerState.Sleep)
        {
            StopAudioRoll();
            player.state = PlayerState.Fly;
            mStartFlyPos = player.transform.position;
            trail.Move();
            mFlyTime = 0;
            // The displacement after mTotalTime seconds on the Fly curve. It must be set before
            // LoadNextStep, which places the next step at mStartFlyPos + mOffset.
            mOffset = new Vector3(FLY_DIR.x * mTotalTime, FLY_DIR.y * mTotalTime - 0.5f * GRAVITY * mTotalTime * mTotalTime, 0);
            LoadNextStep();
            // The next step becomes active exactly when the computed flight ends.
            Invoke("StartNextStep", mTotalTime);
        }
    }

    float mL;
    float mD;
    /// <summary>
    /// Turns the stage about the player by |delta| degrees. The axis mixes -stage.forward (by x)
    /// and world right (by y). For delta (3, 4) the angle is 5 and the axis is 0.6*(-forward) +
    /// 0.8*right.
    /// </summary>
    void Rotate(Vector2 delta)
    {
        mL = delta.magnitude;
        // A zero delta (the tilt already at its limit, or a level stage) has no axis: nothing turns.
        if (mL == 0)
        {
            return;
        }
        // The axis is normalised by hand.
        mD = 1 / mL;
        stage.RotateAround(player.transform.position, -stage.forward * delta.x * mD + Vector3.right * delta.y * mD, mL);
    }

    /// <summary>
    /// Starts locked; Unlock clears it 0.8 s after UnlockPlayer, and LevelStart sets it again.
    /// </summary>
    private bool mIsLocked = true;
    /// <summary>
    /// Relative input. It adds delta to mTotal, clamps it, and applies only the part that survived
    /// the clamp. With mTotal.x at 44 and delta.x 3, the total becomes 45 and only 1 degree turns
    /// the stage.
    /// </summary>
    public void RotateStage(Vector2 delta)
    {
        if (mIsLocked)
        {
            return;
        }

        // Flipped levels mirror horizontal input to match the flipped camera; special levels never
        // flip.
        if (mIsFlip && !mStage.isSpecial)
        {
            delta.x = -delta.x;
        }

        if (mIsDemo)
        {
            mDemoStage.RotateStage(delta);
            return;
        }
        
        if (player.state == PlayerState.Move)
        {
            if (IsOnStage())
            {
                player.WakeUp();

                mTemp = mTotal;
                mTotal += delta;
                mTotal.x = mTotal.x.Clamp(-mMaxAngle, mMaxAngle);
                mTotal.y = mTotal.y.Clamp(-mMaxAngle, mMaxAngle);
                mTemp = mTotal - mTemp;

                Rotate(mTemp);
            }
            // The camera is activated even while the player is off the stage.
            ActiveCam();
        }
    }

    /// <summary>
    /// Absolute input. mTotal moves 0.088889 of the way toward ro per call, then is clamped like
    /// RotateStage. From 0 toward (45, 0) the first call applies 4 degrees.
    /// </summary>
    public void SetStageRotate(Vector2 ro)
    {
        if (mIsLocked)
        {
            return;
        }

        if (mIsFlip && !mStage.isSpecial)
        {
            ro.x = -ro.x;
        }

        if (mIsDemo)
        {
            mDemoStage.SetStageRotate(ro);
            return;
        }

        if (player.state == PlayerState.Move)
        {
            if (IsOnStage())
            {
                player.WakeUp();

                mTemp = mTotal;
                mTotal += (ro - mTotal) * 0.088889f;
                mTotal.x = mTotal.x.Clamp(-mMaxAngle, mMaxAngle);
                mTotal.y = mTotal.y.Clamp(-mMaxAngle, mMaxAngle);
                mTemp = mTotal - mTemp;

                Rotate(mTemp);
            }
            ActiveCam();
        }
    }

    public void ActiveCam()
    {
        // The UI is touched only when cam.Move returns true.
        if (cam.Move())
        {
            mUI.ResetDeadTime();
            mUI.uiMain.ShrinkBtns();
        }
    }

    /// <summary>
    /// 回转台面
    /// </summary>
    public void RevertStage()
    {
        // Only arms the revert; FixedUpdate performs it over mRevertTime while the player stays in
        // Move and on the stage.
        if (player.state == PlayerState.Move)
        {
            mIsRevert = true;
            mRevertPastTime = mRevertTime;
        }
    }

    public void ForceRevertStage()
    {
        // No state check here, but FixedUpdate acts on it only while the player is in Sleep.
        mIsForceRevert = true;
        mForceRevertPastTime = mRevertTime;
    }

    bool mIsFlip = false;

    /// <summary>
    /// 初始化关卡
    /// </summary>
    public void InitLevel()
    {
        // Flipping comes from curLevelSet.type == 1. Demo and special stages force it off without
        // calling cam.Flip; otherwise the camera is flipped only when the value changes.
        bool flip = mPrefs.curLevelSet.type == 1;
        if (mStage.isDemo || mStage.isSpecial)
        {
            flip = false;
        }
        else
        {
            if (mIsFlip != flip)
            {
                cam.Flip(flip);
            }
        }
        mIsFlip = flip;
        cam.transform.SetPos(mStage.GetCamPos());
        cam.Stop();
        InitStep();
        MsgCenter.SendMsg("RefreshLevel");
        if (mPrefs.currentLevel < 50)
        {
            Flurry.LogEvent("Level", "level_start_1", mPrefs.currentLevel + 1);
            Flurry.LogOnceEvent("Level", "level_firstPlay_1", mPrefs.currentLevel + 1);
        }
        else if (mPrefs.currentLevel < 101)
        {
            Flurry.LogEvent("Level", "level_start_2", mPrefs.currentLevel + 1);
            Flurry.LogOnceEvent("Level", "level_firstPlay_2", mPrefs.currentLevel + 1);
        }

        TryCreateDemoStage();
    }

    /// <summary>
    /// mTotal must be cleared together with the stage angles, or a later revert would undo rotation
    /// that no longer exists.
    /// </summary>
    void InitStep()
    {
        ToStateMove();
        stage.ResetPos().ResetEulerAngles();
        player.ResetPos(mStage.GetStartPos());
        mTotal = Vector2.zero;
        mIsRevert = false;
        if (curLevelID <= 100)
        {
            Flurry.LogEvent("Part", "start_a", curLevelID);
        }
        else if (curLevelID <= 200)
        {
            Flurry.LogEvent("Part", "start_b", curLevelID);
        }
        else
        {
            Flurry.LogEvent("Part", "start_c", curLevelID);
        }
    }

    bool mIsRestart = false;
    public void TryShowTrapHint()
    {
        // mIsRestart is set by RestartLevel and RestartStep and cleared by NextLevel, so the hint
        // appears only on a retry.
        if(mIsRestart)
        {
            mUI.uiMain.ShowTrapHint();
        }
    }
    /// <summary>
    /// 重新开始关卡
    /// </summary>
    public void RestartLevel()
    {
        // A trial that ran out changes the stored fruit; the character follows it.
        int fruit = mPrefs.fruit;
        mPrefs.UpdateLimitFruit();
        if (mPrefs.fruit != fruit)
        {
            InitCharacter();
        }
        // Restarting breaks the pass streak counted by AddPassCount.
        mPassCount = 0;
        passInterval = false;
        mDeadCount++;
        // Every fifth restart since NextLevel sets deadInterval. It stays set only until
        // AddSingleCount below has been called.
        if (mDeadCount >= 5)
        {
            mDeadCount = 0;
            deadInterval = true;
        }
        // The stage must reload its level before InitLevel reads its camera and start positions.
        mStage.RestartLevel();
        InitLevel();
        mUI.uiMain.ResetBtns();
        LevelStart();
        MsgCenter.SendMsg("RestartLevel");
        mIsRestart = true;
        if (deadInterval)
        {
            mPrefs.AddSingleCount();
        }
        deadInterval = false;
        TestBtnSkip();
    }

    /// <summary>
    /// 重新开始步骤
    /// </summary>
    public void RestartStep()
    {
        InitStep();
        cam.ResetPos();
        cam.Move();
        MsgCenter.SendMsg("RestartLevel");
        mIsRestart = true;
        mStage.JudgeHint();
        if (mPrefs.currentLevel < 50)
        {
            Flurry.LogEvent("Level", "level_start_1", mPrefs.currentLevel + 1);
        }
        else if (mPrefs.currentLevel < 101)
        {
            Flurry.LogEvent("Level", "level_start_2", mPrefs.currentLevel + 1);
        }

        TestBtnSkip();
    }

    /// <summary>
    /// 下一关
    /// </summary>
    public void NextLevel()
    {
        mDeadCount = 0;
        // Ending the demo clears mDemoStage, which lets InitLevel's TryCreateDemoStage build the
        // next one.
        if (mIsDemo)
        {
            EndDemo();
        }
        mStage.NextLevel();
        player.NextLevel();
        InitLevel();
        mUI.uiMain.ResetBtns();
        LevelStart();
        mIsRestart = false;
        // Rebuilds the per-step death counters for the new level's step count.
        InitStageDead();
        System.GC.Collect();
    }


    /// <summary>
    /// 预加载下一步
    /// </summary>
    void LoadNextStep()
    {
        mStage.LoadNextStep();
        stage.position += mStartFlyPos + mOffset - mStage.GetStartPos();
        TestBtnSkip();
    }

    /// <summary>
    /// 激活下一步
    /// </summary>
    void StartNextStep()
    {
        ToStateMove();
        mStage.StartNextStep();
        // Runs after the flight. The player is placed at the new step's start and the tilt is
        // cleared before enemies reset.
        player.SetPos(mStage.GetStartPos());
        mTotal = Vector2.zero;
        mIsRevert = false;
        MsgCenter.SendMsg("ResetEnemy");
        if (curLevelID <= 100)
        {
            Flurry.LogEvent("Part", "start_a", curLevelID);
        }
        else if (curLevelID <= 200)
        {
            Flurry.LogEvent("Part", "start_b", curLevelID);
        }
        else
        {
            Flurry.LogEvent("Part", "start_c", curLevelID);
        }
    }

    void ToStateMove()
    {
        player.state = PlayerState.Move;
        // The trail stops whenever the player is back under control; Fly, Fall and LevelStart
        // start it again.
        trail.Stop();
    }

    /// <summary>
    /// 初始化角色
    /// </summary>
    public void InitCharacter()
    {
        // Reads the stored fruit id and applies the model, trail colour and rolling sound for it.
        int fruit = mPrefs.fruit;
        player.ChangeCharacter(fruit);
        trail.ChangeColor(Data.FruitList[fruit].trailColor);
        UpdateAudioRoll(fruit);
    }

    /// <summary>
    /// 换皮肤
    /// </summary>
    /// <param name="i"></param>
    public void ChangeCharacter(int i)
    {
        // Selecting the stored fruit does nothing. Selecting the fruit equal to curUnlock also
        // calls SetUnlock.
        if (i == PrefsManager.Instance.fruit)
        {
            return;
        }
        if (i == PrefsManager.Instance.curUnlock)
        {
            PrefsManager.Instance.SetUnlock();
        }
        player.ChangeCharacter(i);
        trail.ChangeColor(Data.FruitList[i].trailColor);
        UpdateAudioRoll(i);
    }

    public Transform GetBallLightTrans()
    {
        return stage.FindChild("Ball");
    }

    public void GetReward(Vector3 pos)
    {
        // The effect is created once and reused. It is reparented to the stage each time so it
        // follows the tilt.
        if (mEffectAward == null)
        {
            mEffectAward = stage.gameObject.AddChild(Resources.Load<GameObject>("Game/Effect/effect_daoJu_jiangLiBao"));
        }
        mEffectAward.transform.SetPos(pos).SetParent(stage);
        mEffectAward.particleSystem.Play();
        player.DoubleJuice();
    }

    GameObject mEffectAward;

    /// <summary>
    /// 开启广告
    /// </summary>
    void InitAD()
    {
        // For 30 s after start, mIsADEnabled is false and canShowAdsBanner is false, so ShowAD
        // always returns false.
        Invoke("InitADs", 30);
    }

    public bool canShowAdsBanner
    {
        get;
        private set;
    }

    void InitADs()
    {
        canShowAdsBanner = true;
        mLastADTime = Time.unscaledTime;
        mIsADEnabled = mPrefs.rateShowed;
        mStopCount = 0;
    }

    public void AddStopCount()
    {
        mStopCount++;
    }

    public void UpdateADState()
    {
        mIsADEnabled = mPrefs.rateShowed;
    }

    string mHitName;
    string mSurfaceAudio;
    string mCurAudioRollFruit = "fruit_roll";
    string mCurAudioRoll = null;
    /// <summary>
    /// True while no rolling sound plays; StopAudioRoll acts only when it is false.
    /// </summary>
    bool mIsStop = true;
    void UpdateAudio()
    {
        // The surface sound is picked from the hit object's name. It is swapped only when it
        // changes, and the volume follows speed*0.05 clamped to 0..1, so 10 units/s gives 0.5 and
        // 20 or more gives full volume.
        if(IsOnStage() && mHit.transform != null)
        {
            mIsStop = false;
            mHitName = mHit.transform.name;
            if(mHitName.Contains("guanDao"))
            {
                mSurfaceAudio = "hit_tube";
            }
            else if(mHitName.Contains("paoSiBan"))
            {
                mSurfaceAudio = "shredding_plate";
            }
            else if (mHitName.Contains("canChe"))
            {
                mSurfaceAudio = "dinning_cart";
            }
            else
            {
                mSurfaceAudio = mCurAudioRollFruit;
            }

            if(!mSurfaceAudio.Equals(mCurAudioRoll))
            {
                mAudio.StopSound(mCurAudioRoll);
                mAudio.PlaySound(mSurfaceAudio, true);
                mCurAudioRoll = mSurfaceAudio;
            }
            mAudio.SetSoundVolume(mSurfaceAudio, (player.rigidbody.velocity.magnitude * 0.05f).Clamp01());
        }
        else
        {
            StopAudioRoll();
        }
    }

    void UpdateAudioRoll(int i)
    {
        // Ids not listed keep the previous rolling sound.
        switch(i)
        {
            case 0:
            case 1:
            case 3:
            case 4:
            case 8:
            case 13:
            case 14:
                mCurAudioRollFruit = "fruit_roll";
                break;
            case 2:
            case 5:
            case 9:
            case 10:
            case 11:
            case 12:
                mCurAudioRollFruit = "hard_fruit_roll";
                break;
            case 6:
            case 7:
                mCurAudioRollFruit = "vegetable_roll";
                break;
        }
    }

    public void StopAudioRoll()
    {
        if(!mIsStop)
        {
            mAudio.StopSound(mCurAudioRoll);
            mCurAudioRoll = null;
            mIsStop = true;
        }
    }

    public void LevelStart()
    {
        if (mPrefs.curLevelSet.level_01 == 8)
        {
            player.transform.MoveY(mHeight8);
        }
        else if (mPrefs.curLevelSet.level_01 == 146)
        {
            player.transform.MoveY(mHeight146);
        }
        else
        {
            player.transform.MoveY(mHeight);
        }
        // Locks tilt input again; UnlockPlayer releases it 0.8 s later.
        mIsLocked = true;
        UnlockPlayer();
        trail.Move();
    }

    public void UnlockPlayer()
    {
        Invoke("Unlock", 0.8f);
    }

    void Unlock()
    {
        mIsLocked = false;
        trail.Stop();
    }

    public Bonus curBonus
    {
        get;
        private set;
    }

    public void TryCreateDemoStage()
    {
        if(mDemoStage == null) 
        {
            // Only on level indices 4, 9, 14 and so on. The index is ((level+1)/5 - 1) % 10: level
            // 4 gives 0, level 9 gives 1, level 54 gives 0. Below level 10, 100 is added to the
            // resource number but not to the bonus index.
            if (mPrefs.currentLevel % 5 == 4)
            {
                int index = ((mPrefs.currentLevel + 1) / 5 - 1) % 10;
                curBonus = Data.BonusList[index];
                if (mPrefs.currentLevel < 10)
                {
                    index += 100;
                }
                mDemoStage = ResCenter.InstantiateRes("Game/Demo/Stage_" + (index + 1).ToD2()).GetComponent<DemoStage>();
                // Parked 2048 units below the play area until StartDemo uses it.
                mDemoStage.transform.SetPos(2048 * Vector3.down);
            }
        }
    }

    DemoStage mDemoStage;
    bool mIsDemo = false;

    /// <summary>
    /// Needs a stage made by TryCreateDemoStage; while mIsDemo is set, input goes to that stage.
    /// </summary>
    public void StartDemo()
    {
        mIsDemo = true;
        mDemoStage.StartDemo();
        mDemoStage.SetCenter(cam.GetCenter());
        player.ToDemoState();
        mStage.ToDemoState();
        cam.ToDemoState();
    }

    void EndDemo()
    {
        mIsDemo = false;
        Tools.DestroyGO(mDemoStage.gameObject, 0);
        mDemoStage = null;
    }

    public void AddPassCount()
    {
        mPassCount++; 
        // From the sixth pass on, each further pass sets passInterval and calls AddDoubleCount
        // again, until RestartLevel resets the count.
        if (mPassCount >= 6)
        {
            passInterval = true;
            mPrefs.AddDoubleCount();
        }
    }

    public bool CanSkipStage()
    {
        // Skipping is possible only while moving and before the last step index, levelCount - 1.
        return player.state == PlayerState.Move && mStage.curStep < mPrefs.curLevelSet.levelCount - 1;
    }

    public void SkipStage()
    {
        // Clearing both velocities stops the ball from carrying momentum into the placement 0.3
        // units above the current step's transfer point.
        player.rigidbody.velocity = Vector3.zero;
        player.rigidbody.angularVelocity = Vector3.zero;
        player.transform.SetPos(mStage.GetCurInterverPos() + 0.3f * Vector3.up);
        mUI.uiMain.HideAllHint();
        ActiveCam();
    }

    List<int> mStageDead;
    void InitStageDead()
    {
        // One death counter per step index, 0..levelCount-1.
        mStageDead = new List<int>();
        for(int i = 0, iMax = mPrefs.curLevelSet.levelCount; i < iMax; i++)
        {
            mStageDead.Add(0);
        }     
    }

    public void AddStageDead()
    {
        // The bounds check skips steps beyond the counters built for this level.
        if(mStage.curStep < mStageDead.Count)
        {
            mStageDead[mStage.curStep]++;
        }
    }

    void TestBtnSkip()
    {
        int step = mStage.curStep;
        // Shows the skip button only on a step that is not the last and where the player has died
        // at least once.
        mUI.uiMain.TestBtnSkip(step < mPrefs.curLevelSet.levelCount - 1 && step < mStageDead.Count && mStageDead[step] > 0);
    }
}
