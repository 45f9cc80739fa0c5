/*
 * Loading overlay. Init fills the progress bar to 1 over one second, sends "ResetEnemy" when it is
 * full, and starts an alpha tween. OnFinished starts the music, wakes and unlocks the player,
 * moves the trail and destroys the overlay.
 */
using UnityEngine;
using DG.Tweening;

public class UILoading : MonoBehaviour
{
    public UIProgressBar progress;
    public TweenAlpha tween;

    public void Init()
    {
        DOTween.To(() => progress.value, x => progress.value = x, 1f, 1f).OnComplete( () => MsgCenter.SendMsg("ResetEnemy") );

        tween.enabled = true;
        tween.ResetToBeginning();
        tween.PlayForward();

    }

    public void OnFinished()
    {
        GlobalSingleton<AudioManager>.Instance.PlayMusic(0.65f);
        SceneSingleton<GameManager>.Instance.player.rigidbody.WakeUp();
        SceneSingleton<GameManager>.Instance.UnlockPlayer();
        SceneSingleton<GameManager>.Instance.trail.Move();
        Tools.DestroyGO(gameObject);
    }
}
