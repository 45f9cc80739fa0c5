/*
 * Runs a two-panel transition on unscaled time while game time is frozen. Enabling slides panels a
 * and b in from opposite corners; when they meet, onMid runs and DoBack becomes usable, sliding
 * them out past each other, restoring time, calling onComplete and deactivating the object.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class UIAnim : MonoBehaviour
{
  public Transform a;
  public Transform b;
  public float animTime = 0.6f;
  private Vector3 mPosA;
  private Vector3 mPosB;
  private bool mHasInit;
  private bool mIsOpen = true;

  /// <summary>
  /// 动画有一半执行此方法
  /// </summary>
  public System.Action onMid;
  public System.Action onComplete;

  void OnEnable()
  {
    if (!mHasInit)
    {
      mHasInit = true;
      // Panels scale against a 480×800 reference, e.g. a 960×1200 screen gives max(2, 1.5) = 2,
      // placing a at (-1600, 1600).
      var scale = Mathf.Max(Phone.ScaledWidth / 480f, Phone.ScaledHeight / 800f);
      a.SetScale(scale);
      b.SetScale(scale);

      mPosA = new Vector3(-800, 800, 0) * scale;
      mPosB = new Vector3(800, -800, 0) * scale;
    }

    mIsOpen = true;
    Time.timeScale = 0f;
    a.SetLocalPos(mPosA);
    b.SetLocalPos(mPosB);

    a.DOLocalMove(Vector3.zero, animTime).SetUpdate(true);
    b.DOLocalMove(Vector3.zero, animTime).SetUpdate(true).OnComplete(() =>
    {
      mIsOpen = false;
      onMid.ExecuteAction();
    });
  }

  public void DoBack(float delay = 0)
  {
    if (!mIsOpen)
    {
      mIsOpen = true;
      a.DOLocalMove(mPosB, animTime).SetUpdate(true).SetDelay(delay).SetEase(Ease.InQuad);
      b.DOLocalMove(mPosA, animTime).SetUpdate(true).SetDelay(delay).SetEase(Ease.InQuad).OnComplete(() =>
      {
        // Restores time before onComplete, which may stop it again, and before the object is deactivated.
        Time.timeScale = 1;
        onComplete.ExecuteAction();
        gameObject.Active(false);
      });
    }
  }
}
