/*
 * Shows one fruit's juice as an icon, a fill bar in the fruit's colour and an "ml" label. The
 * three Init overloads fill it from the saved juice for an ID, from a SortJuice entry, or as an
 * unknown placeholder. DONumber animates a gain.
 */
using UnityEngine;
using DG.Tweening;

public class UIJuice : MonoBehaviour
{
    public UISprite icon;
    public UISprite fill;
    public UILabel juice;

    public void Init(int id)
    {
        icon.SetSprite(Data.FruitList[id].uiName);
        fill.SetColor(Data.FruitList[id].uiColor);

        int amount = SceneSingleton<PrefsManager>.Instance.juices[id];
        juice.SetText(amount + " ml");
        // The bar shows the amount as a fraction of MAX_JUICE.
        fill.fillAmount = amount / PrefsManager.MAX_JUICE;
    }

    public void Init(PrefsManager.SortJuice sj)
    {
        icon.SetSprite(Data.FruitList[sj.id].uiName);
        fill.SetColor(Data.FruitList[sj.id].uiColor);
        juice.SetText(sj.juice + " ml");
        fill.fillAmount = sj.juice / PrefsManager.MAX_JUICE;
    }

    public void Init()
    {
        icon.SetSprite("ui_unknow");
        juice.SetText("0 ml");
        fill.fillAmount = 0f;
    }

    /// <summary>
    /// The label starts at curJuice minus the player's remainJuice and counts up to curJuice over
    /// 0.4 s, so 300 and 50 show 250 rising to 300, while the bar grows by remainJuice / MAX_JUICE
    /// from its current fill.
    /// </summary>
    public void DONumber(float delay = 0)
    {
        int curJuice = SceneSingleton<PrefsManager>.Instance.curJuice;
        int shownJuice = curJuice - SceneSingleton<GameManager>.Instance.player.remainJuice;
        juice.SetText(shownJuice + " ml");

        DOTween.To(() => shownJuice, x => shownJuice = x, curJuice, 0.4f).SetEase(Ease.Linear).SetDelay(delay).OnUpdate
        (
            delegate() {

                juice.SetText(shownJuice + " ml");
            }
        );

        DOTween.To(() => fill.fillAmount, x => fill.fillAmount = x, fill.fillAmount + SceneSingleton<GameManager>.Instance.player.remainJuice / PrefsManager.MAX_JUICE, 0.4f).SetEase(Ease.Linear).SetDelay(delay);
    }
}
