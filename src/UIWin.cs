/*
 * Drives the level-complete screen. OnEnable resets state, shows the leftover juice and an
 * optional time-limited fruit offer, then calls PlayAnim. PlayAnim tweens the juice into the
 * lifetime total and the milestone progress bar. It then schedules the stars effect, an unlock
 * popup when a milestone was just crossed, and End, which enables tap-to-continue. Confirming the
 * time-limit offer plays a video ad, and the ad's close callback unlocks that fruit in the same
 * popup. mCanClose, mHasClicked and mHasClickYes stop repeated taps from acting twice.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class UIWin : MonoBehaviour
{
    public UILevel uiLevel;

    public UISprite fill;
    public UILabel juice;
    public EffectJuice effect;
    public GameObject tap;
    public UILabel totalNum;
    public UIProgressBar progress;
    public UISprite totalFill;
    public UILabel nextNum;
    public GameObject next;
    public UISprite nextFruit;
    public GameObject nextMile;

    private PlayerCtrl mPlayer;
    private PrefsManager mPrefs;
    private bool mCanClose = false;

    /// <summary>
    /// Timings in seconds. Counters start after mDelay, the unlock popup appears at mDelay +
    /// mLevelTime, and End runs at mDelay + mLevelTime + mExtraTime, which is 2.1 s with the
    /// defaults.
    /// </summary>
    private float mDelay = 1;
    private float mJuiceTime = 0.4f;
    private float mLevelTime = 1;
    private float mExtraTime = 0.1f;

    /// <summary>
    /// Fruit index shown in the unlock popup. PlayAnim sets it from the next milestone, and
    /// OnVideoADClosed sets it to mLimitFruit.
    /// </summary>
    private int mUnlockFruit = -1;

    //Unlock
    public GameObject unlock;
    public Transform unlockPanel;
    public GameObject bg;
    public UISprite unlockFruit;

    //Effect
    public ParticleSystem effectStars;
    public GameObject effectCircle;
    public UILabel level;
    public GameObject effectArrow;

    //TimeLimit
    public GameObject timeLimit;
    public UISprite limitFruit;
    public GameObject limitLabel;
    private bool mHasClicked = false;
    /// <summary>
    /// True for a milestone popup and false for an ad-unlock popup. It decides whether the
    /// time-limit label shows and whether UnlockBack refreshes the progress bar.
    /// </summary>
    private bool mIsNormal = true;
    private int mLimitFruit = -1;

    public GameObject confirm;
    public Transform confirmPanel;
    public UISprite confirmFruit;
    private bool mHasClickYes;
    private float mLastClickYesTime;

    void OnEnable()
    {
        if (mPlayer == null)
        {
            mPlayer = GameManager.Instance.player;
        }

        if (mPrefs == null)
        {
            mPrefs = PrefsManager.Instance;
        }

        mCanClose = false;

        uiLevel.InitWin();

        tap.Active(false);

        // Closes an unlock popup left open from an earlier showing. Otherwise it closes the
        // confirm dialog, unless Yes was clicked within the last second.
        UnlockBack();

        mHasClicked = false;
        mLimitFruit = mPrefs.GetLimitFruit();
        timeLimit.Active(mLimitFruit >= 0);
        if (mLimitFruit >= 0)
            limitFruit.ChangeSprite(Data.FruitList[mLimitFruit].uiName);

        fill.SetColor(mPrefs.curFruit.uiColor);
        // The fill bar starts at the player's leftover fill. The amount is shown in red when the
        // player can no longer paint.
        fill.fillAmount = mPlayer.fillJuice;
        juice.SetText(mPlayer.remainJuice + "ml");
        juice.SetColor(mPlayer.canPaint ? Color.white : Color.red);

        AudioManager.Instance.PlaySound("win", false, 1);

        effectArrow.Active(false);
        effectStars.gameObject.Active(false);
        effectCircle.Active(false);

        if (GameManager.Instance.canShowAdsBanner)
            Platform.ShowAdsBanner();

        mExtraTime = 0.1f;

        PlayAnim();
        Invoke("End", mDelay + mLevelTime + mExtraTime);
    }

    void OnDisable()
    {
        Platform.HideAdsBanner();
    }

    void PlayAnim()
    {
        // fix fill bar
        DOTween.To(() => fill.fillAmount, x => fill.fillAmount = x, 0, mJuiceTime).SetEase(Ease.Linear);

        // reset juice number
        int preJuice = mPlayer.remainJuice;
        // preJuice is a local value captured by the tween lambdas. The tween counts it down to
        // zero, and OnUpdate writes each step to the label.
        DOTween.To(() => preJuice, x => preJuice = x, 0, mJuiceTime).SetEase(Ease.Linear).OnUpdate(delegate
        {
            juice.SetText(preJuice + "ml");
        });

        // play effect
        PlayEffectJuice();

        // add juice number
        int totalJuice = mPrefs.totalJuice - mPlayer.remainJuice;
        // The total starts at the lifetime total minus this level's juice and counts up after
        // mDelay. For example, a total of 500 with 120 remaining counts from 380 to 500.
        totalNum.SetText(totalJuice + " ml");
        DOTween.To(() => totalJuice, x => totalJuice = x, mPrefs.totalJuice, mJuiceTime).SetEase(Ease.Linear)
            .SetDelay(mDelay).OnUpdate(delegate
        {
            totalNum.SetText(totalJuice + " ml");
        });

        // add progress value
        if (mPrefs.currentMile < Data.JuiceList.Count)
        {
            // preAmount is the previous milestone's threshold (0 before the first milestone), and
            // curAmount is the current one. curJuice is the total before this level's juice was
            // added.
            int preAmount = mPrefs.currentMile == 0 ? 0 : Data.JuiceList[mPrefs.currentMile - 1].amount;
            int curJuice = mPrefs.totalJuice - mPlayer.remainJuice;
            int curAmount = Data.JuiceList[mPrefs.currentMile].amount;
            int index = mPrefs.currentMile;

            if ((index > 0) && mPrefs.isFruitUnlock)
            {
                // A milestone was just crossed. The bar fills to 1 against the previous threshold,
                // index steps back to that milestone, and the popup is scheduled. For example,
                // with thresholds 300 and 600, currentMile 1, a total of 320 and 40 remaining:
                // curJuice is 280, which is below 300, and 300 is at most 320, so the bar runs
                // from 280/300 to full.
                if (mPrefs.totalJuice >= preAmount && curJuice < preAmount)
                {
                    curAmount = preAmount;
                    DOTween.To(() => progress.value, x => progress.value = x, 1, mJuiceTime)
                        .SetEase(Ease.Linear).SetDelay(mDelay);
                    index -= 1;
                    mIsNormal = true;
                    Invoke("ShowUnlock", mDelay + mLevelTime);
                }
                else
                {
                    DOTween.To(() => progress.value, x => progress.value = x,
                        (float)mPrefs.totalJuice / curAmount, mJuiceTime).SetEase(Ease.Linear).SetDelay(mDelay);
                }
            }
            else
            {
                DOTween.To(() => progress.value, x => progress.value = x,
                    (float)mPrefs.totalJuice / curAmount, mJuiceTime).SetEase(Ease.Linear).SetDelay(mDelay);
            }

            nextNum.SetText(curAmount + " ml");
            // Sets the bar's starting value before the delayed tweens run.
            progress.value = (float)curJuice / curAmount;

            // add fill color change
            totalFill.DOColor(mPrefs.GetPreMixedColor(), mPrefs.GetCurMixedColor(), mJuiceTime)
                .SetEase(Ease.Linear).SetDelay(mDelay);

            // set next fruit
            if (index > 4)
                index += 4;
            else if (index > 0)
                index += 1;

            mUnlockFruit = index;
            nextFruit.ChangeSprite(Data.FruitList[index].uiName);
        }
        else
        {
            // Every milestone is reached, so the bar is full and the next-fruit display is hidden.
            progress.value = 1;
            totalFill.SetColor(mPrefs.GetCurMixedColor());
            next.Active(false);
            nextMile.Active(false);
        }

        // effect
        Invoke("PlayStarsEffect", mDelay);
    }

    void End()
    {
        tap.Active(true);
        tap.transform.SetScale(0.5f).DOScale(1, 0.4f).SetEase(Ease.OutBack);
        mCanClose = true;

        if (mPrefs.isFruitUnlock)
        {
            // Clears the flag so the milestone popup branch in PlayAnim does not fire on the next
            // win unless the flag is set again.
            mPrefs.isFruitUnlock = false;
        }
    }

    public void NextLevel()
    {
        // This works only after End has run, and only once per showing.
        if (mCanClose)
        {
            mCanClose = false;
            UIManager.Instance.NextLevel();
        }
    }

    void PlayEffectJuice()
    {
        // Places the juice effect at the fill bar in UI space. After 0.5 s it moves to the
        // progress bar over 0.5 s.
        effect.transform.SetLocalPos(UIManager.Instance.GetUILocalPos(fill.transform.position))
            .DOLocalMove(UIManager.Instance.GetUILocalPos(progress.transform.position), 0.5f, false).SetDelay(0.5f);
        effect.Play();
    }

    public void ShowUnlock()
    {
        unlock.Active(true);
        limitLabel.Active(!mIsNormal);
        unlockPanel.transform.SetScale(0.5f).DOScale(1, 0.4f).SetEase(Ease.OutBack);
        bg.Active(false);

        unlockFruit.ChangeSprite(Data.FruitList[mUnlockFruit].uiName);
    }

    public void UnlockBack()
    {
        // When the popup is not open, this only closes a pending confirm dialog, subject to
        // OnBtnNoClick's one-second guard.
        if (!unlock.activeInHierarchy)
        {
            if (confirm.activeInHierarchy)
                OnBtnNoClick();

            return;
        }

        unlock.Active(false);
        bg.Active(true);

        // Only a milestone popup moves the bar and next-fruit display on to the next threshold. An
        // ad-unlock popup leaves them as they are.
        if (!mIsNormal)
            return;

        int index = mPrefs.currentMile;

        if (index > 0 && index < Data.JuiceList.Count)
        {
            int curAmount = Data.JuiceList[index].amount;
            progress.value = (float)mPrefs.totalJuice / curAmount;
            nextNum.SetText(curAmount + " ml");

            if (index > 4)
                index += 4;
            else if (index > 0)
                index += 1;

            nextFruit.ChangeSprite(Data.FruitList[index].uiName);
        }
    }

    public void OnBtnOKClick()
    {
        UnlockBack();
    }

    public void OnBtnUseClick()
    {
        GameManager.Instance.ChangeCharacter(mUnlockFruit);
        UnlockBack();
    }

    void PlayStarsEffect()
    {
        effectStars.gameObject.Active(true);
        effectCircle.Active(true);

        uiLevel.Clear();
        effectStars.Play();

        // Every tweener on the circle is re-enabled, rewound and played, so the effect replays on
        // each win.
        UITweener[] uiTwn = effectCircle.GetComponents<UITweener>();
        for (int i = 0; i < uiTwn.Length; i++)
        {
            uiTwn[i].enabled = true;
            uiTwn[i].ResetToBeginning();
            uiTwn[i].PlayForward();
        }
    }

    public void PlayLevelEffect()
    {
        UITweener titleTwn = level.GetComponent<UITweener>();
        titleTwn.enabled = true;
        titleTwn.ResetToBeginning();
        titleTwn.PlayForward();
        effectArrow.gameObject.Active(true);
        UITweener[] uiTwn = effectArrow.GetComponents<UITweener>();
        for (int i = 0; i < uiTwn.Length; i++)
        {
            uiTwn[i].enabled = true;
            uiTwn[i].ResetToBeginning();
            uiTwn[i].PlayForward();
        }
    }

    public void EffectFinished()
    {
        level.SetText("Lv." + mPrefs.curLevelSet.id);
    }

    public void OnTimeLimitClick()
    {
        // Once the ad reward has been granted in this showing, the offer is ignored.
        if (mHasClicked)
            return;

        mHasClickYes = false;

        bg.Active(false);
        confirm.Active(true);
        confirmPanel.transform.SetScale(0.5f).DOScale(1, 0.4f).SetEase(Ease.OutBack);
        confirmFruit.ChangeSprite(Data.FruitList[mLimitFruit].uiName);
    }

    void OnVideoADClosed()
    {
        // Ad close callback. It hides the offer, closes the dialog, logs analytics events,
        // activates the limited fruit in preferences and shows it in the popup with the time-limit
        // label.
        timeLimit.Active(false);
        CloseConfirm();
        mUnlockFruit = mLimitFruit;
        Flurry.LogEvent("Ad", "ad_fruit_unlock", mUnlockFruit + 1);
        Flurry.LogEvent("Ad", "ad_fruit", "adsuccess");

        mPrefs.ActiveLimitFruit();
        mIsNormal = false;
        ShowUnlock();
        mHasClicked = true;
    }

    public void OnBtnYesClick()
    {
        // mHasClickYes blocks repeated taps until OnTimeLimitClick reopens the dialog. The close
        // callback is registered before the ad is requested.
        if (mHasClickYes)
            return;

        mHasClickYes = true;
        mLastClickYesTime = Time.time;

        Platform.videoClosed = OnVideoADClosed;
        GameManager.Instance.ShowVideoAD();
        Flurry.LogEvent("Ad", "ad_fruit", "adtap");
    }

    public void CloseConfirm()
    {
        bg.Active(true);
        confirm.Active(false);
    }

    public void OnBtnNoClick()
    {
        // No is ignored for one second after Yes, so the dialog stays open while the ad starts.
        if (Time.time - mLastClickYesTime > 1.0f)
            CloseConfirm();
    }
}
