/*
 * Runs a scrollable screen of selectable fruit skins. Init resets the roller, routes every fruit's
 * click and drag events and the background's drag events to shared handlers, and highlights the
 * fruit stored in preferences. Dragging moves the roller vertically, and on release it snaps back
 * into the 0 to 140 range. Clicking an unlocked fruit makes it current, while clicking a locked
 * one opens a banner with its unlock requirement and progress. Back closes an open banner first; a
 * later call hides the screen and returns to the main UI.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class UISkin : BaseMonoBehaviour
{
    public UIFruit[] fruits;
    public Transform roller;
    public UIEventListener bg;

    /// <summary>
    /// The object that started the current drag. Until that drag ends, drag events from any other
    /// object are ignored, so touching a second fruit cannot move the roller.
    /// </summary>
    private GameObject mCurDrag;
    private bool mHasInit = false;
    private int mCurrent;

    //banner
    public GameObject banner;
    public UILabel bannerMsg;
    public UILabel bannerNum;
    public Transform bannerLock;

    private bool mIsBannerShowed = false;

    /// <summary>
    /// Horizontal position of the lock icon in the banner, set by OnFruitClick just before each
    /// ShowBanner call.
    /// </summary>
    private int mPosX;

    void OnEnable()
    {
        if (GameManager.Instance.canShowAdsBanner)
            Platform.ShowAdsBanner();
    }

    void OnDisable()
    {
        // Re-checks the limited-time fruit on leaving and rebuilds the character only if the
        // stored fruit changed. The null check skips this when no GameManager instance exists.
        if (GameManager.Instance != null)
        {
            int fruit = PrefsManager.Instance.fruit;
            PrefsManager.Instance.UpdateLimitFruit();
            if (PrefsManager.Instance.fruit != fruit)
                GameManager.Instance.InitCharacter();
        }

        Platform.HideAdsBanner();
    }

    public void Init()
    {
        mHasInit = false;
        mCurDrag = null;

        roller.SetLocalPosY(0);
        InitFruits();
        InitBanner();

        bg.onDrag = DragRoller;
        bg.onDragEnd = DragRollerEnd;

        mHasInit = true;
    }

    public void Back()
    {
        if(mIsBannerShowed)
        {
            HideBanner();
        }
        else if (mHasInit)
        {
            mHasInit = false;
            mGO.Active(false);
            UIManager.Instance.ShowUIMain();
        }
    }

    private void DragRoller(GameObject go, Vector2 delta)
    {
        if (mCurDrag == null)
            mCurDrag = go;

        if (mCurDrag != go)
            return;

        // Only the vertical part of the scaled drag delta is added, so the roller moves up and
        // down only.
        roller.SetLocalPosY(roller.localPosition.y + Phone.ScaleVector2(delta).y);
    }

    private void DragRollerEnd(GameObject go)
    {
        if (mCurDrag != go)
            return;

        // On release the roller tweens back over 0.2 s if it lies outside 0 to 140. For example, a
        // release at y = 180 tweens to 140, and a release at y = 60 stays where it is.
        if (roller.localPosition.y < 0)
            roller.DOLocalMoveY(0, 0.2f);
        else if (roller.localPosition.y > 140)
            roller.DOLocalMoveY(140, 0.2f);

        mCurDrag = null;
    }

    private void InitFruits()
    {
        mCurrent = PrefsManager.Instance.fruit;

        for (int i = 0; i < fruits.Length; i++)
        {
            fruits[i].uiEvent.onClick = OnFruitClick;
            fruits[i].uiEvent.onDrag = DragRoller;
            fruits[i].uiEvent.onDragEnd = DragRollerEnd;
            fruits[i].Init(i);
        }

        // Stored fruit ids of 15 and above map back onto the first fifteen slots. For example, a
        // stored 17 highlights slot 2.
        if (mCurrent >= 15)
            mCurrent -= 15;

        fruits[mCurrent].Choose(true);
    }

    private void OnFruitClick(GameObject go)
    {
        // The fruit index is the part of the GameObject name after the first underscore, parsed
        // and made zero-based. For example, a name such as "Fruit_3" gives id 2.
        int id = go.name.Split('_')[1].ParseInt() - 1;
        bool isActive = fruits[id].isActive;

        if (id == mCurrent)
        {
            fruits[mCurrent].ClickTwice();
        }
        else if (id != mCurrent && isActive)
        {
            fruits[mCurrent].Choose(false);
            fruits[id].Choose(true);
            mCurrent = id;
        }
        else if (!isActive)
        {
            // Slots 6, 7 and 8 are streak unlocks that need 2, 4 and 7 consecutive days. The
            // banner shows progress such as "3 / 4".
            if (id >= 6 && id <= 8)
            {
                int day = id == 6 ? 2 : id == 7 ? 4 : 7;
                mPosX = -40;
                ShowBanner("Play " + day + " days in a row to\nunlock this material.",
                    (PrefsManager.Instance.day + " / " + day));
            }
            else if (id == 14)
            {
                mPosX = 0;
                ShowBanner("Fill up any juice container\nto unlock this material.", string.Empty);
            }
            else
            {
                string msg;
                int amountId;

                // The remaining locked slots are juice milestones. amountId is the 1-based
                // milestone number and indexes JuiceList after subtracting one. Slots 9 to 13 map
                // to milestones 6 to 10; for example, slot 11 shows "8th" and reads JuiceList[7].
                // Any other slot uses its own index.
                if (id == 0)
                {
                    msg = "1st";
                    amountId = 1;
                }
                else if (id == 2)
                {
                    msg = "2nd";
                    amountId = 2;
                }
                else if (id == 3)
                {
                    msg = "3rd";
                    amountId = 3;
                }
                else if (id >= 9 && id <= 13)
                {
                    msg = (id - 3) + "th";
                    amountId = id - 3;
                }
                else
                {
                    msg = id + "th";
                    amountId = id;
                }

                mPosX = -112;

                ShowBanner("Reach the " + msg + " milestone\nto unlock this material.",
                    PrefsManager.Instance.totalJuice + "ml / " + Data.JuiceList[amountId - 1].amount + " ml");
            }
        }
    }

    private void InitBanner()
    {
        banner.Active(false);
        mIsBannerShowed = false;
    }

    private void ShowBanner(string msg, string num = "")
    {
        // If the banner is already visible it is reused, and only its text and lock position
        // change.
        if(!mIsBannerShowed)
        {
            mIsBannerShowed = true;
            banner.Active(true);
        }

        bannerMsg.SetText(msg);
        bannerNum.SetText(num);
        bannerLock.SetLocalPosX(mPosX);
    }

    public void HideBanner()
    {
        if(mIsBannerShowed)
        {
            mIsBannerShowed = false;
            banner.Active(false);
        }
    }
}
