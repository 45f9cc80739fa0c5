/*
 * Lose screen. On enable it shows level progress and the player's remaining juice, in red when
 * canPaint is false, and plays the fail sound. When a death unlock is available, it either pops up
 * an awarded fruit after 0.4 s or animates the death-unlock bar from its previous fill to its new
 * fill. End shows the Continue button after 0.2 s, or after 0.6 s when an unlock animation runs.
 * The unlock popup can equip the fruit or be closed through UnlockBack.
 */
using UnityEngine;
using DG.Tweening;

public class UILose : MonoBehaviour
{
    public UILevel uiLevel;
    public UISprite fill;
    public UILabel juice;

    private PlayerCtrl mPlayer;
    /// <summary>
    /// Gate for Continue: false until End runs, and cleared after one use so that repeated taps
    /// call UIManager.Continue only once.
    /// </summary>
    private bool mCanClose;

    public GameObject deadUnlock, unlock;
    public Transform btnContinue, unlockPanel;
    public UISprite unlockFill, unlockFruit;
    public GameObject bg;
    public GameObject skip;

    /// <summary>
    /// Fruit awarded on death; a negative value means none.
    /// </summary>
    private int mUnlockFruit = -1;

    void OnEnable()
    {
        mCanClose = false;

        // Cached on the first enable and reused afterwards.
        if (mPlayer == null)
        {
            mPlayer = SceneSingleton<GameManager>.Instance.player;
        }

        float delay = 0.2f;
        btnContinue.gameObject.Active(false);
        uiLevel.InitLose();
        fill.SetColor(SceneSingleton<PrefsManager>.Instance.curFruit.uiColor);

        fill.fillAmount = mPlayer.fillJuice;
        juice.SetText(mPlayer.remainJuice+"ml").SetColor(mPlayer.canPaint ? Color.white : Color.red);

        GlobalSingleton<AudioManager>.Instance.PlaySound("fail", false);

        if (SceneSingleton<PrefsManager>.Instance.isDeadUnlcokAvailable)
        {
            mUnlockFruit = SceneSingleton<PrefsManager>.Instance.deadUnlock;
            if (mUnlockFruit >= 0)
            {
                Invoke("ShowUnlock", 0.4f);
                delay = 0.6f;
            }

            // With no award and atPoint set, the bar shows empty; otherwise it animates only when
            // isAddDeadCount is set.
            if (mUnlockFruit < 0 && SceneSingleton<PrefsManager>.Instance.atPoint)
            {
                deadUnlock.Active();
                unlockFill.fillAmount = 0;
            }
            else if (SceneSingleton<PrefsManager>.Instance.isAddDeadCount)
            {
                deadUnlock.Active();

                float newFill = SceneSingleton<PrefsManager>.Instance.deadUnlockFill;
                unlockFill.fillAmount = SceneSingleton<PrefsManager>.Instance.preUnlockFill;
                DOTween.To(() => unlockFill.fillAmount, x => unlockFill.fillAmount = x, newFill, 0.4f).SetEase(Ease.Linear);

                delay = 0.6f;
            }
            else
            {
                deadUnlock.Active(false);
            }
        }
        else
        {
            deadUnlock.Active(false);
        }

        if (SceneSingleton<GameManager>.Instance.canShowAdsBanner)
        {
            Platform.ShowAdsBanner();
        }

        // The Continue button is held back until any unlock animation has had time to play.
        Invoke("End", delay);
    }

    void OnDisable()
    {
        Platform.HideAdsBanner();

        if (SceneSingleton<GameManager>.Instance != null && SceneSingleton<GameManager>.Instance.canShowAdsBanner)
        {
        }
    }

    public void OnBtnCheatClick()
    {
		// The screen is hidden first, then the step restarts and the refill effect plays.
		gameObject.SetActive(false);
		SceneSingleton<GameManager>.Instance.RestartStep();
		SceneSingleton<UIManager>.Instance.uiMain.PlayRefillEffectJuice();
    }

    public void Continue()
    {
        if (mCanClose)
        {
            SceneSingleton<UIManager>.Instance.Continue();
            mCanClose = false;
        }
    }

    public void ShowUnlock()
    {
        unlock.Active();
        unlockPanel.SetScale(0.5f).DOScale(1f, 0.4f).SetEase(Ease.OutBack);
        bg.Active(false);
        unlockFruit.ChangeSprite(Data.FruitList[mUnlockFruit].uiName);
    }

    public void UnlockBack()
    {
        if (unlock.activeInHierarchy)
        {
            unlock.Active(false);
            bg.Active();
            // After the popup closes, the bar resets to empty if a death unlock is still
            // available; otherwise the whole death-unlock section is hidden.
            if (SceneSingleton<PrefsManager>.Instance.isDeadUnlcokAvailable)
            {
                unlockFill.fillAmount = 0f;
            }
            else
            {
                deadUnlock.Active(false);
            }
        }
    }

    public void OnBtnOKClick()
    {
        UnlockBack();
    }

    public void OnBtnUseClick()
    {
        SceneSingleton<GameManager>.Instance.ChangeCharacter(mUnlockFruit);
        UnlockBack();
    }

    void End()
    {
        mCanClose = true;
        btnContinue.gameObject.Active();
        btnContinue.SetScale(0.5f).DOScale(1f, 0.4f).SetEase(Ease.OutBack);
    }

    public void SkipStep()
    {
    }
}
