/*
 * Loops a tutorial hint. On enable the bar tween restarts and Play starts, and Play schedules
 * itself again every 2 seconds. In each cycle the hand presses down over 0.2 s, after which the
 * point effect and the hand tween play, while a second tween drags the hand to the right.
 */
using UnityEngine;
using DG.Tweening;

public class UIGuide : MonoBehaviour
{
    public UITweener bar;
    public UISprite handSp;
    public UITweener hand;
    public UITweener point;

    private Tweener mPressTweener, mDragTweener;

    void OnEnable()
    {
        bar.enabled = true;

        bar.ResetToBeginning();
        bar.PlayForward();

        Play();
    }

    void OnDisable()
    {
        // Ends the Play loop and kills both hand tweens so that none of them outlive the disabled
        // guide.
        CancelInvoke();

        mPressTweener.Kill();
        mDragTweener.Kill();
    }

    void Play()
    {
        handSp.alpha = 1f;
        hand.enabled = false;

        point.gameObject.Active(false);

        mPressTweener = hand.transform.DOLocalMoveNew(new Vector3(-124f, -126f, 0f), new Vector3(-135f, -96f, 0f), 0.2f).OnComplete
        (
            delegate() {

                point.gameObject.Active();
                point.enabled = true;
                point.ResetToBeginning();
                point.PlayForward();

                hand.enabled = true;
                hand.ResetToBeginning();
                hand.PlayForward();
            }
        );

        // Starts at the same time as the press but waits 0.3 s, so the one-second drag begins
        // after the 0.2 s press has finished.
        mDragTweener = hand.transform.DOLocalMove(new Vector3(170f, -96f, 0f), 1f, false).SetEase(Ease.Linear).SetDelay(0.3f);

        Invoke("Play", 2f);
    }
}
