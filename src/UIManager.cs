/*
 * Coordinates the scene's UI panels. It routes the Escape key to the top open panel and handles
 * lose, continue and level-clear results. It chains ads, the transition animation and level
 * changes through callbacks. An ad is shown by first setting a Platform callback and then calling
 * that callback directly when mGame.ShowAD returns false, so the follow-up runs whether or not an
 * ad appears. uiAnim's onMid does the panel and level swap behind the transition, and onComplete
 * may open the rating prompt.
 */
using UnityEngine;
using DG.Tweening;

public class UIManager : SceneSingleton<UIManager>
{
    private GameManager mGame;

    public GameObject lose;
    public GameObject win;
    public UIExit uiExit;
    private float mLastDeadTime;
    public UIMain uiMain;
    public UISkin uiSkin;
    public UIFootMark uiFootMark;
    public UISettings uiSettings;
    public UIRate uiRate;
    public UIUnlock uiUnlock;
    public UIAnim uiAnim;
    public UIContinue uiContinue;
    private int mLastRateLevel = -1;

    void Start()
    {
        mGame = SceneSingleton<GameManager>.Instance;
    }

    void Update()
    {
        // Checks panels in priority order, so Escape goes only to the first open one: rate, skin,
        // footmark, settings, win, unlock, exit, main, then lose.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (uiRate.gameObject.activeInHierarchy)
            {
                uiRate.Back();
            }
            else if (uiSkin.gameObject.activeInHierarchy)
            {
                uiSkin.Back();
            }
            else if (uiFootMark.gameObject.activeInHierarchy)
            {
                uiFootMark.Back();
            }
            else if (uiSettings.gameObject.activeInHierarchy)
            {
                uiSettings.Back();
            }
            else if (win.activeInHierarchy)
            {
                win.GetComponent<UIWin>().UnlockBack();
            }
            else if (uiUnlock.gameObject.activeInHierarchy)
            {
                uiUnlock.Back();
            }
            else if (uiExit.gameObject.activeInHierarchy)
            {
                uiExit.Back();
            }
            else if (uiMain.gameObject.activeInHierarchy)
            {
                // On the main panel, Escape closes an open confirm dialog; otherwise it opens the
                // exit panel, unless the lose panel is showing.
                if (uiMain.confirm.activeInHierarchy)
                {
                    uiMain.CloseConfirm();
                }
                else if (!lose.activeInHierarchy)
                {
                    uiExit.gameObject.Active(true);
                }
            }
            else if (lose.activeInHierarchy)
            {
                lose.GetComponent<UILose>().UnlockBack();
            }
        }
    }

    /// <summary>
    /// 重置上次死亡时间为当前时间
    /// </summary>
    public void ResetDeadTime()
    {
        mLastDeadTime = Time.time;
    }

    /// <summary>
    /// 失败处理
    /// </summary>
    public void Lose()
    {
        // Counts a death only from level 5 up, and only if more than 3 seconds have passed since
        // the last death or reset, so quick repeats count once.
        if (Time.time - mLastDeadTime > 3.0f && SceneSingleton<PrefsManager>.Instance.currentLevel >= 5)
        {
            SceneSingleton<PrefsManager>.Instance.AddDeadCount();
        }
        mLastDeadTime = Time.time;
        uiMain.HideTrapHint();
        lose.SetActive(true);
    }

    public void Continue()
    {
        mLastDeadTime = Time.time;
        Platform.interstitialClosed = OnAdClosed;
        // If no ad is shown, the restart runs at once instead of waiting for the interstitial
        // callback.
        if (!mGame.ShowAD())
        {
            OnAdClosed();
        }
    }

    private void OnAdClosed()
    {
        // At the transition midpoint the lose panel is hidden and the level restarted before the
        // animation plays back.
        uiAnim.onMid = () => { lose.SetActive(false); mGame.RestartLevel(); uiAnim.DoBack(0.0f); };
        uiAnim.gameObject.Active(true);
    }

    /// <summary>
    /// 通关处理
    /// </summary>
    public void LevelClear()
    {
        uiMain.HideTrapHint();
        uiMain.ForceHideBtnSkip();
        // Levels divisible by 5 (0, 5, 10, ...) start the bonus demo instead of the win panel;
        // BonusEnd shows the win panel later.
        if (SceneSingleton<PrefsManager>.Instance.currentLevel % 5 == 0)
        {
            mGame.StartDemo();
            uiMain.StartBonus();
            return;
        }
        mGame.AddStopCount();
        win.SetActive(true);
        uiMain.gameObject.Active(false);
    }

    public void BonusEnd()
    {
        mGame.AddStopCount();
        win.SetActive(true);
        uiMain.EndBonus();
    }

    public void ShowUIWin()
    {
        win.SetActive(true);
    }

    private void TryCloseAnim()
    {
        if (uiAnim.gameObject.activeInHierarchy)
        {
            uiAnim.DoBack(0.0f);
        }
    }

    /// <summary>
    /// 下一关
    /// </summary>
    public void NextLevel()
    {
        Platform.interstitialClosed = DoAnim;
        if (!mGame.ShowAD())
        {
            DoAnim();
        }
    }

    public void DoAnim()
    {
        // Behind the transition, the main panel returns, the win panel hides and the next level
        // loads.
        uiAnim.onMid = () => { uiMain.gameObject.Active(true); win.gameObject.Active(false); mGame.NextLevel(); uiAnim.DoBack(0.0f); };
        uiAnim.onComplete = () =>
        {
            if (!SceneSingleton<PrefsManager>.Instance.hasRated)
            {
                int curLevel = SceneSingleton<PrefsManager>.Instance.currentLevel;
                // The rating prompt opens at levels 6, 30, 50 and 100 only, once per level, and
                // never after the player has rated.
                if (curLevel != mLastRateLevel)
                {
                    if (curLevel == 6 || curLevel == 30 || curLevel == 50 || curLevel == 100)
                    {
                        mLastRateLevel = curLevel;
                        ShowUIRate();
                    }
                }
            }
        };
        uiAnim.gameObject.Active(true);
    }

    public void ShowUISkin()
    {
        uiSkin.gameObject.Active(true);
        uiSkin.Init();
    }

    public void ShowUIMain()
    {
        uiMain.gameObject.Active(true);
    }

    public void ShowUIFootMark()
    {
        uiFootMark.gameObject.Active(true);
        uiFootMark.Init();
    }

    public void SkipLevel()
    {
        // Advances the saved level and loads it directly, with no win panel or ad.
        SceneSingleton<PrefsManager>.Instance.NextLevel();
        mGame.NextLevel();
    }

    public void ShowUISettings()
    {
        uiSettings.gameObject.Active(true);
        uiSettings.Init();
    }

    public void ShowUIRate()
    {
        uiRate.gameObject.Active(true);
        uiRate.Init();
    }

    public Vector3 GetUILocalPos(Vector3 worldPos)
    {
        // Converts a world position into the local space of mTrans, which PlayEffectJuice uses as
        // the tween target.
        return mTrans.InverseTransformPoint(worldPos);
    }

    public void TryShowUIUnlock()
    {
        uiMain.gameObject.Active(true);
        // Main is always shown; the unlock panel opens as well when sevenDayUnlock is 0 or more or
        // dayFree exceeds 2.
        if (SceneSingleton<PrefsManager>.Instance.sevenDayUnlock >= 0 || SceneSingleton<PrefsManager>.Instance.dayFree > 2)
        {
            uiUnlock.gameObject.Active(true);
            uiUnlock.Init();
        }
    }

    public void TryContinue()
    {
        uiContinue.gameObject.Active(true);
    }
}
