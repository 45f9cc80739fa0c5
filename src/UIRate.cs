/*
 * Rating prompt that slides in on Init and records that it was shown. Back slides it out; the rate
 * button records the rating, closes it and calls Platform.Rating.
 */
using UnityEngine;
using DG.Tweening;

public class UIRate : BaseMonoBehaviour
{
    public Transform panel;

    private bool mHasInit;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Back is ignored until the slide-in completes and sets this flag.
        mHasInit = false;
        panel.DOLocalMoveYNew(-800, 19, 0.25f).OnComplete(() => { mHasInit = true; });
        SceneSingleton<PrefsManager>.Instance.RateShow();
    }

    /// <summary>
    /// 返回键监听
    /// </summary>
    public void Back()
    {
        if (mHasInit)
        {
            mHasInit = false;
            panel.DOLocalMoveY(-800, 0.25f).OnComplete(() => { mGO.Active(false); });
        }
    }

    /// <summary>
    /// 评价
    /// </summary>
    public void OnBtnRateClick()
    {
        SceneSingleton<PrefsManager>.Instance.Rate();
        Back();
        Platform.Rating();
    }
}
