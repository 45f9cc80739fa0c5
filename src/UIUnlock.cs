/*
 * Fills in and closes the popup for the consecutive-day reward. When a fruit was unlocked
 * (sevenDayUnlock is 0 or more), it shows that fruit. Otherwise it retitles the popup, shows the
 * ad object, rearranges the buttons, hides Use and previews tomorrow's reward. Both buttons hide
 * the popup, and Use switches the character first.
 */
using UnityEngine;
using DG.Tweening;

public class UIUnlock : MonoBehaviour
{
    public UILabel title;
    public UILabel hint;
    public UISprite icon;
    public GameObject ad;
    public Transform lightEffect;
    public Transform btnOK;
    public GameObject btnUse;
    public Transform tomorrow;
    public UISprite t_icon;
    public GameObject t_ad;
    public UILabel t_adNum;

    public void Init()
    {
        if(PrefsManager.Instance.sevenDayUnlock >= 0)
        {
            icon.SetSprite(Data.FruitList[PrefsManager.Instance.sevenDayUnlock].uiName);
            t_adNum.SetText("x1");
        }
        else
        {
            title.SetText("Got New Item!");
            icon.gameObject.Active(false);
            ad.gameObject.Active(true);
            lightEffect.SetLocalPosY(99.8f);
            btnOK.SetLocalPosX(0);
            btnUse.Active(false);

            // On free days 3 and 6, tomorrow's preview shows a fruit instead of the ad count:
            // fruit 7 on day 3 and fruit 8 on day 6.
            if(PrefsManager.Instance.dayFree == 3 || PrefsManager.Instance.dayFree == 6)
            {
                t_ad.Active(false);
                tomorrow.SetLocalPosX(-69);
                t_icon.gameObject.Active(true);
                t_icon.SetSprite(Data.FruitList[PrefsManager.Instance.dayFree == 3 ? 7: 8].uiName);
            }
            else
                t_adNum.SetText("x1");
        }

        hint.SetText("Play " + PrefsManager.Instance.day + " days in a row");
    }

    public void OnBtnOKClick()
    {
        Back();
    }

    public void OnBtnUseClick()
    {
        // This reads sevenDayUnlock directly. Init hides the Use button in the branch where that
        // value is negative.
        GameManager.Instance.ChangeCharacter(PrefsManager.Instance.sevenDayUnlock);

        Back();
    }

    public void Back()
    {
        gameObject.Active(false);
    }
}
