/*
 * Drives the in-game HUD. Between OnEnable and OnDisable it listens for named MsgCenter messages
 * and uses them to update the cup fill, the ml label, the level display and the hints. It switches
 * between the idle button row and the in-play revert button. All hints share one label: the cart,
 * glass and trap hints each keep a flag and appear through delayed Invoke calls, which later
 * messages or a player death can cancel. mIsFrozen stops message-driven fill updates while the
 * refill and bonus animations own the cup. It also runs the skip-level flow: a skip button gated
 * on video-ad readiness, a confirm dialog that pauses time, and the ad-closed callback that
 * performs the skip.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 游戏主界面
/// </summary>
public class UIMain : BaseMonoBehaviour
{
    public UISprite[] btns;
    public GameObject btnRevert;
    public UISprite fill;
    public UILevel uiLevel;
    public UILabel juice;
    public UILabel hint;
    public EffectJuice effect;
    public GameObject redPoint;
    public GameObject guide;

    private GameManager mGame;
    private bool mIsBtnShow = true;
    /// <summary>
    /// Last remaining ml shown on the label; ChangeCurJuice rewrites the text only when the
    /// player's value differs from this.
    /// </summary>
    private int mLastRemain = 100;
    /// <summary>
    /// Last paint state shown; the label colour changes only when this flips.
    /// </summary>
    private bool mLastCanPaint = true;
    private bool mIsShowCartHint;
    private bool mIsShowGlassHint;
    /// <summary>
    /// While true, ChangeCurJuice leaves the cup alone so a running refill or bonus animation is
    /// not overwritten each message.
    /// </summary>
    private bool mIsFrozen;
    private bool mIsTrapHintShowed;

    public UIBonus uiBonus;
    /// <summary>
    /// Revert button Y saved by StartBonus so EndBonus can put it back after moving it off screen.
    /// </summary>
    private float mPosY;

    public Transform topLeft;
    public Transform topRight;

    public GameObject confirm;
    public Transform confirmPanel;
    public GameObject btnSkip;
    /// <summary>
    /// Slide-in tween of the skip button, kept so HideBtnSkip can stop it before sliding the button
    /// out.
    /// </summary>
    private DG.Tweening.Tweener mShow;
    /// <summary>
    /// Set from Time.time after a skip; ShowConfirm refuses to reopen within 1.5 seconds of it.
    /// </summary>
    private float mLastSkipTime;
    private bool mHasClickYes;
    /// <summary>
    /// Unscaled time of the last "yes" tap, read while time is paused by the dialog.
    /// </summary>
    private float mLastClickYesTime;

    /// <summary>
    /// 初始化
    /// </summary>
    private void OnEnable()
    {
        // Each listener added here has a matching RemoveListener in OnDisable, so a hidden panel
        // receives no messages.
        MsgCenter.AddListener("ChangeFruit", ChangeFillColor);
        MsgCenter.AddListener("ChangeCurJuice", ChangeCurJuice);
        MsgCenter.AddListener("RefreshLevel", ChangeLevel);
        MsgCenter.AddListener("ChangeStep", SetStep);
        MsgCenter.AddListener("CartMove", CancelShowCartHint);
        MsgCenter.AddListener("BarrelDown", CancelShowGlassHint);
        MsgCenter.AddListener("AddJuice", AddJuice);
        MsgCenter.AddListener("PlayerDead", ForceHideHint);
        fill.SetColor(SceneSingleton<PrefsManager>.Instance.curFruit.uiColor);
        // The payload is unused, so null simply refreshes the level display on every enable.
        ChangeLevel(null);
        // On first open the guide and hint appear at once; otherwise a hint is scheduled for 3
        // seconds later, but only if none is already visible.
        if (SceneSingleton<PrefsManager>.Instance.firstOpen)
        {
            guide.Active(true);
            ShowHint("Swipe and tilt to start!");
        }
        else if (!hint.gameObject.activeInHierarchy)
        {
            Invoke("TryShowHint", 3.0f);
        }
        // The red point shows whenever curUnlock is 0 or more.
        redPoint.Active(SceneSingleton<PrefsManager>.Instance.curUnlock >= 0);
    }

    void Start()
    {
        mGame = SceneSingleton<GameManager>.Instance;
        uiLevel.Init(SceneSingleton<PrefsManager>.Instance.currentLevel + 1, SceneSingleton<PrefsManager>.Instance.curLevelSet.levelCount);
        juice.SetText(SceneSingleton<PrefsManager>.Instance.remainJuice + "ml");
    }

    /// <summary>
    /// 关闭
    /// </summary>
    void OnDisable()
    {
        MsgCenter.RemoveListener("ChangeFruit", ChangeFillColor);
        MsgCenter.RemoveListener("ChangeCurJuice", ChangeCurJuice);
        MsgCenter.RemoveListener("RefreshLevel", ChangeLevel);
        MsgCenter.RemoveListener("ChangeStep", SetStep);
        MsgCenter.RemoveListener("CartMove", CancelShowCartHint);
        MsgCenter.RemoveListener("BarrelDown", CancelShowGlassHint);
        MsgCenter.RemoveListener("AddJuice", AddJuice);
        MsgCenter.RemoveListener("PlayerDead", ForceHideHint);
    }

    /// <summary>
    /// 撤销一步
    /// </summary>
    public void RevertStage()
    {
        // Level buckets for analytics: currentLevel 49 logs level_button_1 with 50, currentLevel
        // 50 logs level_button_2 with 51, and 101 or above logs nothing.
        if (SceneSingleton<PrefsManager>.Instance.currentLevel < 50)
        {
            Flurry.LogEvent("Level", "level_button_1", SceneSingleton<PrefsManager>.Instance.currentLevel + 1);
        }
        else if (SceneSingleton<PrefsManager>.Instance.currentLevel < 101)
        {
            Flurry.LogEvent("Level", "level_button_2", SceneSingleton<PrefsManager>.Instance.currentLevel + 1);
        }
        mGame.RevertStage();
    }

    public void ShrinkBtns()
    {
        // Acts once per switch to play mode until ResetBtns restores the row; it clears the start
        // hint and guide, then HintStart re-arms any pending cart or glass hint.
        if (mIsBtnShow)
        {
            btns.ActiveAll(false);
            btnRevert.Active(true);
            hint.gameObject.Active(false);
            if (guide.activeInHierarchy)
            {
                guide.Active(false);
            }
            HintStart();
            mIsBtnShow = false;
        }
    }

    private void BtnMove(Transform btn)
    {
        btn.DOLocalMoveX(btn.localPosition.x + 256, 0.2f).OnComplete(() => { btn.gameObject.Active(false); });
    }

    public void ResetBtns()
    {
        // Mirror of ShrinkBtns: it restores the idle row and repeats the OnEnable hint and red
        // point logic.
        if (!mIsBtnShow)
        {
            btns.ActiveAll(true);
            btnRevert.Active(false);
            mIsBtnShow = true;
            if (SceneSingleton<PrefsManager>.Instance.firstOpen)
            {
                guide.Active(true);
                ShowHint("Swipe and tilt to start!");
            }
            else
            {
                Invoke("TryShowHint", 3.0f);
            }
            redPoint.Active(SceneSingleton<PrefsManager>.Instance.curUnlock >= 0);
        }
    }

    /// <summary>
    /// 显示当前关卡数
    /// </summary>
    /// <param name="obj"></param>
    public void ChangeLevel(object obj)
    {
        uiLevel.Init(SceneSingleton<PrefsManager>.Instance.currentLevel + 1, SceneSingleton<PrefsManager>.Instance.curLevelSet.levelCount);
    }

    public void SetStep(object obj)
    {
        // The message payload must be a boxed int, or the cast throws.
        uiLevel.SetStep((int)obj);
    }

    public void OnBtnSettingsClick()
    {
        mGO.Active(false);
        SceneSingleton<UIManager>.Instance.ShowUISettings();
        Flurry.LogEvent("Others", "buttons", "setting");
    }

    public void OnBtnMaterialsClick()
    {
        mGO.Active(false);
        SceneSingleton<UIManager>.Instance.ShowUISkin();
        Flurry.LogEvent("Others", "buttons", "skin");
    }

    public bool TryShowUISkin()
    {
        // True when the fourth button is visible, which is the case only while the idle row is
        // showing.
        if (btns[3].gameObject.activeInHierarchy)
        {
            return true;
        }
        return false;
    }

    public void OnBtnJuicesClick()
    {
        mGO.Active(false);
        SceneSingleton<UIManager>.Instance.ShowUIFootMark();
        Flurry.LogEvent("Others", "buttons", "footmark");
    }

    /// <summary>
    /// 改变杯子中的颜色
    /// </summary>
    private void ChangeFillColor(object obj)
    {
        // The payload is an int index into Data.FruitList.
        fill.SetColor(Data.FruitList[(int)obj].uiColor);
        redPoint.Active(SceneSingleton<PrefsManager>.Instance.curUnlock >= 0);
    }

    private void ChangeCurJuice(object obj)
    {
        if (mIsFrozen)
        {
            return;
        }
        fill.fillAmount = mGame.player.fillJuice;
        // For example, if the player still has 300 and mLastRemain is 300, the label text is left
        // untouched.
        if (mGame.player.remainJuice != mLastRemain)
        {
            mLastRemain = mGame.player.remainJuice;
            juice.SetText(mLastRemain + "ml");
        }

        if (mGame.player.canPaint != mLastCanPaint)
        {
            mLastCanPaint = mGame.player.canPaint;
            // White while the player can paint, red once it cannot.
            juice.SetColor(mLastCanPaint ? Color.white : Color.red);
        }
    }

    public void OnBtnSkipClick()
    {
        SceneSingleton<UIManager>.Instance.SkipLevel();
    }

    public void OnBtnUnlockClick()
    {
    }

    /// <summary>
    /// 如没有任何提示，则显示
    /// </summary>
    private void TryShowHint()
    {
        // Runs from a delayed Invoke, so it rechecks state: it does nothing once play has started
        // (buttons hidden) or another hint is already on screen.
        if (mIsBtnShow && !hint.gameObject.activeInHierarchy)
        {
            ShowHint("Swipe and tilt to start!");
        }
    }

    private void ShowHint(string msg)
    {
        hint.gameObject.Active(true);
        hint.SetText(msg);
        // The colour tween restarts from its beginning each time, so a hint that is shown again
        // fades in again.
        TweenColor color = hint.GetComponent<TweenColor>();
        color.ResetToBeginning();
        color.PlayForward();
    }

    public void ShowCartHint()
    {
        // Only arms the flag; the hint is scheduled later by HintStart when play starts.
        mIsShowCartHint = true;
    }

    public void ShowCartHintForce()
    {
        mIsShowCartHint = true;
        // Arms the flag and schedules the hint now, 3.5 seconds ahead, without waiting for
        // HintStart.
        Invoke("TryShowCartHint", 3.5f);
    }

    private void TryShowCartHint()
    {
        if (mIsShowCartHint)
        {
            ShowHint("Ride on dinning cart then tilt!");
        }
    }

    private void CancelShowCartHint(object obj)
    {
        // Runs on the CartMove message: clearing the flag makes any pending TryShowCartHint do
        // nothing, and the label is hidden at once.
        mIsShowCartHint = false;
        hint.gameObject.Active(false);
    }

    public void ShowGlassHint()
    {
        mIsShowGlassHint = true;
    }

    public void ShowGlassHintForce()
    {
        mIsShowGlassHint = true;
        Invoke("TryShowGlassHint", 2.8f);
    }

    public void HintStart()
    {
        // The cart hint takes priority. The glass hint is scheduled only when the cart flag is off
        // or a cart try is already pending, and IsInvoking prevents scheduling a second call of
        // the same method.
        if (mIsShowCartHint && !IsInvoking("TryShowCartHint"))
        {
            Invoke("TryShowCartHint", 3.5f);
        }
        else if (mIsShowGlassHint && !IsInvoking("TryShowGlassHint"))
        {
            Invoke("TryShowGlassHint", 2.8f);
        }
    }

    /// <summary>
    /// 当玩家死掉后，如果提示还没显示，强制隐藏
    /// </summary>
    public void ForceHideHint(object obj)
    {
        // CancelInvoke drops every pending Invoke on this component, including TryShowHint and the
        // cart and glass tries.
        CancelInvoke();
        hint.gameObject.Active(false);
    }

    /// <summary>
    /// 尝试显示掉杯子内部提示
    /// </summary>
    private void TryShowGlassHint()
    {
        if (mIsShowGlassHint)
        {
            ShowHint("Fall into glass then tilt!");
        }
    }

    /// <summary>
    /// 取消显示掉杯子提示
    /// </summary>
    /// <param name="obj"></param>
    private void CancelShowGlassHint(object obj)
    {
        mIsShowGlassHint = false;
        hint.gameObject.Active(false);
    }

    /// <summary>
    /// 隐藏所有提示
    /// </summary>
    public void HideAllHint()
    {
        mIsShowGlassHint = false;
        mIsShowCartHint = false;
        // Resetting the trap flag lets ShowTrapHint display the trap hint again later.
        mIsTrapHintShowed = false;
        hint.gameObject.Active(false);
    }

    public void AddJuice(object obj)
    {
        
    }

    public void PlayEffectJuice()
    {
        // With lifeTime 1.4 and ratio 0.5, the effect starts 128 units above, waits 0.7 seconds,
        // then flies to the cup over 0.7 seconds.
        float lifeTime = 1.4f;
        float ratio = 0.5f;
        effect.lifeTime = lifeTime;
        effect.speed = 0.6f;
        effect.startSize = 0.05f;
        effect.ratio = ratio;
        effect.transform.SetLocalPos(128 * Vector3.up).DOLocalMove(SceneSingleton<UIManager>.Instance.GetUILocalPos(fill.transform.position), lifeTime * (1 - ratio)).SetDelay(lifeTime * ratio);
        effect.Play();
    }

    public void PlayRefillEffectJuice()
    {
        // Freezes message updates until the fill tween below completes.
        mIsFrozen = true;
        float lifeTime = 1.0f;
        float ratio = 0.3f;
        effect.lifeTime = lifeTime;
        effect.speed = 1.5f;
        effect.startSize = 0.1f;
        effect.ratio = ratio;
        effect.transform.SetLocalPos(-39 * Vector3.up).DOLocalMove(SceneSingleton<UIManager>.Instance.GetUILocalPos(fill.transform.position), lifeTime * (1 - ratio)).SetDelay(lifeTime * ratio);
        effect.Play();
        PlayerCtrl player = SceneSingleton<GameManager>.Instance.player;
        float lastFill = player.fillJuice;
        // Values before RefillJuice, used as the start points of the fill and label animations.
        int lastRemain = player.remainJuice;
        player.RefillJuice();
        float curFill = player.fillJuice;
        // Guarantees a visible rise of at least 0.16: lastFill 0.9 and curFill 1.0 start the bar
        // at 0.84 instead.
        if (curFill - lastFill < 0.16f)
        {
            lastFill = curFill - 0.16f;
        }
        fill.fillAmount = lastFill;
        // Delayed by lifeTime so the bar rises after the particles arrive; mIsFrozen clears only
        // when the rise finishes.
        DOTween.To(() => { return fill.fillAmount; }, x => { fill.fillAmount = x; }, curFill, 0.4f).SetEase(Ease.Linear).SetDelay(lifeTime).OnComplete(()=> { mIsFrozen = false; });
        juice.SetText(lastRemain + "ml");
        juice.SetColor(Color.white);
        int curRemain = player.remainJuice;
        // The label counts from the pre-refill ml to the new total over 0.4 seconds, after the
        // same delay.
        DOTween.To(() => { return lastRemain; }, x => { lastRemain = x; }, curRemain, 0.4f).SetEase(Ease.Linear).SetDelay(lifeTime).OnUpdate(()=> { juice.SetText(lastRemain + "ml"); });
    }

    /// <summary>
    /// 尝试显示陷阱提示
    /// </summary>
    public void ShowTrapHint()
    {
        // Shows the trap hint only once until HideTrapHint or HideAllHint clears the flag.
        if (!mIsTrapHintShowed)
        {
            mIsTrapHintShowed = true;
            ShowHint("High speed makes fruit cross over the trap!");
        }
    }

    public void HideTrapHint()
    {
        // Hides the label only if the trap hint was the one shown, leaving other hints alone.
        if (mIsTrapHintShowed)
        {
            mIsTrapHintShowed = false;
            hint.gameObject.Active(false);
        }
    }

    public void StartBonus()
    {
        // The bonus owns the cup and revert button until EndBonus clears the flag and restores the
        // saved Y.
        mIsFrozen = true;
        uiBonus.gameObject.Active(true);
        mPosY = btnRevert.transform.localPosition.y;
        btnRevert.transform.DOLocalMoveY(-544f, 0.5f);
    }

    public void UpdateJuice(int addedJuice)
    {
        // Fills the cup to full over 0.4 seconds.
        DOTween.To(() => { return fill.fillAmount; }, x => { fill.fillAmount = x; }, 1, 0.4f).SetEase(Ease.Linear);
        juice.SetColor(Color.white);
        // The label counts up from the old total to the current total; for example, with 300ml now
        // and addedJuice 50, it runs 250 to 300 over 0.4s.
        int curRemain = mGame.player.remainJuice - addedJuice;
        DOTween.To(() => { return curRemain; }, x => { curRemain = x; }, mGame.player.remainJuice, 0.4f).SetEase(Ease.Linear).OnUpdate(() => { juice.SetText(curRemain + "ml"); });
    }

    public void EndBonus()
    {
        mIsFrozen = false;
        uiBonus.gameObject.Active(false);
        btnRevert.transform.SetLocalPosY(mPosY);
        // The panel itself is hidden as well, after the bonus state is undone.
        mGO.Active(false);
    }

    public void HideJuice()
    {
        // Slides the top corner groups off screen; ShowJuice slides them back to their resting x.
        topLeft.DOLocalMoveX(-128, 0.4f);
        topRight.DOLocalMoveX(114, 0.4f);
    }

    public void ShowJuice()
    {
        topLeft.DOLocalMoveX(1, 0.4f);
        topRight.DOLocalMoveX(-15, 0.4f);
    }

    public void TestBtnSkip(bool flag)
    {
        // The skip button shows only when flag is true and a video ad is ready; in every other
        // case it is hidden.
        if (flag)
        {
            Flurry.LogEvent("Ad", "ad_skip", "ad");
            if (Platform.IsVideoAdsReady())
            {
                Flurry.LogEvent("Ad", "ad_skip", "adready");
                ShowBtnSkip();
                return;
            }
        }
        HideBtnSkip();
    }

    public void ShowBtnSkip()
    {
        // Skipped if already visible, so repeated calls do not restart the slide-in.
        if (!btnSkip.activeInHierarchy)
        {
            btnSkip.Active(true);
            mShow = btnSkip.transform.DOLocalMoveX(-16, 0.4f);
        }
    }

    public void HideBtnSkip()
    {
        if (btnSkip.activeInHierarchy)
        {
            if (mShow != null)
            {
                // Kill(false) stops the slide-in where it is, without jumping to its end, so the
                // slide-out starts from the current x.
                mShow.Kill(false);
            }
            btnSkip.transform.DOLocalMoveX(96, 0.4f).OnComplete(() => { btnSkip.Active(false); });
        }
    }

    public void ForceHideBtnSkip()
    {
        // Snaps the button to its hidden x with no tween, so a later ShowBtnSkip slides in from
        // the same place.
        btnSkip.transform.SetLocalPosX(96);
        btnSkip.Active(false);
    }

    public void ShowConfirm()
    {
        // Ignored when the stage cannot be skipped or less than 1.5 seconds of game time have
        // passed since the last skip.
        if (!SceneSingleton<GameManager>.Instance.CanSkipStage() || Time.time - mLastSkipTime < 1.5f)
        {
            return;
        }
        mHasClickYes = false;
        Platform.videoClosed = OnVideoADClosed;
        // Pauses the game; SetUpdate(true) lets the pop-in tween run on unscaled time while
        // timeScale is 0.
        Time.timeScale = 0.0f;
        confirm.Active(true);
        confirmPanel.SetScale(0.5f).DOScale(1f, 0.4f).SetEase(Ease.OutBack).SetUpdate(true);
    }

    /// <summary>
    /// 关闭对话框
    /// </summary>
    public void CloseConfirm()
    {
        // Escape or close is ignored for 1 second after a "yes" tap. Unscaled time is used because
        // Time.time does not advance while paused.
        if (Time.unscaledTime - mLastClickYesTime > 1f)
        {
            ForceCloseConfirm();
        }
    }

    /// <summary>
    /// 强制关闭对话框
    /// </summary>
    public void ForceCloseConfirm()
    {
        // Restores normal time before hiding, so gameplay resumes.
        Time.timeScale = 1;
        confirm.Active(false);
    }

    /// <summary>
    /// 跳关
    /// </summary>
    public void SkipStage()
    {
        // Only the first "yes" per dialog opening requests an ad; ShowConfirm resets the guard.
        if (mHasClickYes)
        {
            return;
        }
        mLastClickYesTime = Time.unscaledTime;
        mHasClickYes = true;
        Flurry.LogEvent("Ad", "ad_skip", "adtap");
        SceneSingleton<GameManager>.Instance.ShowVideoAD();
    }

    private void OnVideoADClosed()
    {
        // Runs as Platform.videoClosed: the dialog is closed and time restored before the skip
        // happens.
        ForceCloseConfirm();
        Flurry.LogEvent("Ad", "ad_skip", "adsuccess");
        int level = SceneSingleton<PrefsManager>.Instance.currentLevel;
        if (level < 50)
        {
            Flurry.LogEvent("Ad", "ad_skip_success1", level + 1);
        }
        else if (level < 101)
        {
            Flurry.LogEvent("Ad", "ad_skip_success2", level + 1);
        }
        SceneSingleton<GameManager>.Instance.SkipStage();
        // Recorded after timeScale is back to 1, so the 1.5-second cooldown measures running game
        // time.
        mLastSkipTime = Time.time;
    }
}
