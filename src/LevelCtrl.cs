using UnityEngine;

/// <summary>
/// Root of a level prefab (one step of a level set). The cannons are the parents of the Interver
/// triggers (they hold the Animator Interver plays); end is the juicer (the parent holding the
/// Animator, with the Juicer trigger below it); award is the reward bottle's root (Bottle hides
/// its parent when collected) and is hidden until InitAward shows it.
/// </summary>
public class LevelCtrl : MonoBehaviour
{
    public Transform start;
    public Interver[] intervals;
    public GameObject end;
    public GameObject award;

    private Vector3[] mCannonAngles;

    void Awake()
    {
        if (award != null)
            award.SetActive(false);
    }

    /// <summary>
    /// The last step shows the juicer and hides the cannons; any other step the reverse.
    /// </summary>
    public void Init(bool isLast)
    {
        if (end != null)
            end.SetActive(isLast);
        if (intervals == null)
            return;
        for (int i = 0; i < intervals.Length; i++)
        {
            if (intervals[i] != null)
                Cannon(i).gameObject.SetActive(!isLast);
        }
    }

    /// <summary>
    /// A step of a special interval is laid out the same way; its skin is set by ChangeSkin.
    /// </summary>
    public void SpecialInit(bool isLast)
    {
        Init(isLast);
    }

    public void ChangeSkin(int type)
    {
        ChangeMat[] mats = GetComponentsInChildren<ChangeMat>(true);
        for (int i = 0; i < mats.Length; i++)
        {
            mats[i].Change(type);
        }
    }

    /// <summary>
    /// Shows the reward bottle; false when this level has none.
    /// </summary>
    public bool InitAward()
    {
        if (award == null)
            return false;
        award.SetActive(true);
        return true;
    }

    /// <summary>
    /// The step is about to be turned by angles (a turn about y). Each cannon is turned back by the
    /// same amount, so it keeps its unturned world yaw and still points along world +x, the
    /// direction of the flight.
    /// </summary>
    public void InitInterver(Vector3 angles)
    {
        if (intervals == null)
            return;
        if (mCannonAngles == null)
        {
            mCannonAngles = new Vector3[intervals.Length];
            for (int i = 0; i < intervals.Length; i++)
            {
                if (intervals[i] != null)
                    mCannonAngles[i] = Cannon(i).localEulerAngles;
            }
        }
        for (int i = 0; i < intervals.Length; i++)
        {
            if (intervals[i] != null)
                Cannon(i).localEulerAngles = mCannonAngles[i] - angles;
        }
    }

    /// <summary>
    /// The cannon of an interval: its parent, unless the interval sits right under the level root.
    /// </summary>
    private Transform Cannon(int i)
    {
        Transform t = intervals[i].transform;
        if (t.parent == null || t.parent == transform)
            return t;
        return t.parent;
    }
}
