/*
 * Settings panel with music, sound and vibration toggles and a credits overlay. Each toggle flips
 * the stored setting, then redraws its on/off icon pair. Init hides credits, syncs the icons and
 * slides the panel in. Back closes credits first, or else slides the panel out and returns to the
 * main UI. An ad banner shows while enabled if GameManager allows it and is hidden on disable.
 */
using UnityEngine;
using DG.Tweening;

public class UISettings : BaseMonoBehaviour
{
    public Transform panel;
    public GameObject credits;
    private bool mHasInit;

    public GameObject musicOn;
    public GameObject musicOff;
    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject vibrateOn;
    public GameObject vibrateOff;

    private void OnEnable()
    {
        if (SceneSingleton<GameManager>.Instance.canShowAdsBanner)
        {
            Platform.ShowAdsBanner();
        }
    }

    private void OnDisable()
    {
        Platform.HideAdsBanner();
        if (SceneSingleton<GameManager>.Instance != null && SceneSingleton<GameManager>.Instance.canShowAdsBanner)
        {

        }
    }

    public void Init()
    {
        credits.Active(false);
        // Back stays inert until the slide-in tween sets this flag, which prevents a close
        // mid-animation.
        mHasInit = false;
        UpdateMusic();
        UpdateSound();
        UpdateVibrate();
        panel.DOLocalMoveYNew(-800, 30, 0.25f).OnComplete(() => { mHasInit = true; });
    }

    private void OnClick()
    {
        Back();
    }

    public void Back()
    {
        // With credits open, Back only closes them and leaves the panel in place.
        if (credits.activeInHierarchy)
        {
            credits.Active(false);
            return;
        }
        if (mHasInit)
        {
            mHasInit = false;
            // After sliding out, the panel hides and the main UI is shown again.
            panel.DOLocalMoveY(-800, 0.25f).OnComplete(() => { mGO.Active(false); SceneSingleton<UIManager>.Instance.ShowUIMain(); });
        }
    }

    public void OnBtnMusicClick()
    {
        GlobalSingleton<AudioManager>.Instance.isMusicOn = !GlobalSingleton<AudioManager>.Instance.isMusicOn;
        UpdateMusic();
    }

    public void OnBtnSoundClick()
    {
        GlobalSingleton<AudioManager>.Instance.isSoundOn = !GlobalSingleton<AudioManager>.Instance.isSoundOn;
        UpdateSound();
    }

    public void OnBtnVibrateClick()
    {
        SceneSingleton<PrefsManager>.Instance.ChangeVibrateState();
        UpdateVibrate();
        // Gives a test vibration only when the toggle has just turned vibration on.
        if (SceneSingleton<PrefsManager>.Instance.vibrate)
        {
            Platform.Vibrate();
        }
    }

    private void UpdateMusic()
    {
        musicOn.Active(GlobalSingleton<AudioManager>.Instance.isMusicOn);
        musicOff.Active(!GlobalSingleton<AudioManager>.Instance.isMusicOn);
        // Turning music on also starts playback at volume 0.65; turning it off only updates the
        // icons here.
        if (GlobalSingleton<AudioManager>.Instance.isMusicOn)
        {
            GlobalSingleton<AudioManager>.Instance.PlayMusic(0.65f);
        }
    }

    private void UpdateSound()
    {
        soundOn.Active(GlobalSingleton<AudioManager>.Instance.isSoundOn);
        soundOff.Active(!GlobalSingleton<AudioManager>.Instance.isSoundOn);
    }

    private void UpdateVibrate()
    {
        vibrateOn.Active(SceneSingleton<PrefsManager>.Instance.vibrate);
        vibrateOff.Active(!SceneSingleton<PrefsManager>.Instance.vibrate);
    }

    public void ShowCredits()
    {
        credits.Active(true);
    }

    public void HideCredits()
    {
        credits.Active(false);
    }
}
