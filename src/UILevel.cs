/*
 * Shows the level number and a segmented progress indicator. steps holds one layout per possible
 * step count; only steps[totalStep-1] is shown, and its children are the segments. Init hides
 * every segment, SetStep reveals and fills one segment, InitWin shows all segments, and InitLose
 * shows those before GameManager.curStep. Every segment is tinted with the current fruit's colour.
 */
using UnityEngine;
using DG.Tweening;

public class UILevel : MonoBehaviour
{
    public GameObject[] steps;
    public UILabel level;

    /// <summary>
    /// Index of the shown layout in steps; Init, InitWin or InitLose must set it before SetStep is
    /// called.
    /// </summary>
    private int mStep;

    public void Init(int levelNum, int totalStep)
    {
        level.SetText("Lv."+levelNum);

        mStep = totalStep-1;

        for (int i = 0; i < steps.Length; i++)
        {
            steps[i].Active(i == mStep);

            if (i == mStep)
            {
                GameObject go;
                for (int child = 0; child < steps[i].transform.childCount; child++)
                {
                    go = steps[i].transform.GetChild(child).gameObject;
                    go.Active(false);
                }
            }
        }
    }

    /// <summary>
    /// i is 1-based, so SetStep(1) reveals child 0.
    /// </summary>
    public void SetStep(int i)
    {
        Transform tf = steps[mStep].transform.GetChild(i-1);
        tf.gameObject.Active();

        UISprite uiSp = tf.GetComponent<UISprite>();
        uiSp.color = SceneSingleton<PrefsManager>.Instance.curFruit.uiColor;

        float startValue = 0.75f;
        float endValue = 1f;

        // Each segment animates only part of its fill: layout 0 fills from 0 to 1, layout 1 from
        // 0.5 to 1, layout 2 from 0.33 to 0.67, and larger layouts from 0.75 to 1.
        if (mStep == 0)
        {
            startValue = 0;
        }
        else if (mStep == 1)
        {
            startValue = 0.5f;
        }
        else if (mStep == 2)
        {
            startValue = 0.33f;
            endValue = 0.67f;
        }

        uiSp.fillAmount = startValue;

        DOTween.To(() => uiSp.fillAmount, x => uiSp.fillAmount = x, endValue, 0.4f).SetEase(Ease.Linear);
    }

    public void InitWin()
    {
        // Uses the level set at index currentLevel-1 and shows every segment of its layout as
        // done.
        LevelSet ls = SceneSingleton<PrefsManager>.Instance.GetLevelSet(SceneSingleton<PrefsManager>.Instance.currentLevel-1);
        level.SetText("Lv."+ls.id);

        mStep = ls.levelCount - 1;

        Color c = SceneSingleton<PrefsManager>.Instance.curFruit.uiColor;

        Transform tf;
        for (int i = 0; i < steps.Length; i++)
        {
            steps[i].Active(i == mStep);

            if (i == mStep)
            {
                for (int child = 0; child < steps[i].transform.childCount; child++)
                {
                    tf = steps[i].transform.GetChild(child);

                    tf.gameObject.Active();

                    tf.GetComponent<UISprite>().color = c;
                }
            }
        }
    }

    /// <summary>
    /// Hides the segments of the first active layout only and then stops searching.
    /// </summary>
    public void Clear()
    {
        GameObject go;

        for (int i = 0; i < steps.Length; i++)
        {
            if (steps[i].activeInHierarchy)
            {
                for (int child = 0; child < steps[i].transform.childCount; child++)
                {
                    go = steps[i].transform.GetChild(child).gameObject;
                    go.Active(false);
                }

                break;
            }
        }
    }

    public void InitLose()
    {
        LevelSet ls = SceneSingleton<PrefsManager>.Instance.curLevelSet;
        level.SetText("Lv."+ls.id);

        mStep = ls.levelCount - 1;

        Color c = SceneSingleton<PrefsManager>.Instance.curFruit.uiColor;

        GameObject go; Transform tf;
        for (int i = 0; i < steps.Length; i++)
        {
            steps[i].Active(i == mStep);

            if (i == mStep)
            {
                for (int child = 0; child < steps[i].transform.childCount; child++)
                {
                    // Segments with an index below curStep are shown as done; for example, curStep
                    // 2 shows children 0 and 1 and hides the rest.
                    if (child < SceneSingleton<GameManager>.Instance.curStep)
                    {
                        tf = steps[i].transform.GetChild(child);

                        tf.gameObject.Active();

                        tf.GetComponent<UISprite>().color = c;
                    }
                    else
                    {
                        go = steps[i].transform.GetChild(child).gameObject;
                        go.Active(false);
                    }
                }
            }
        }
    }
}
