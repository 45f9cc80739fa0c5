/*
 * Drives one fruit slot in a character-selection grid. Init decides which fruit ID the slot shows:
 * slots below 6 pair fruit i with an alternate fruit i+15, and which of the two appears depends on
 * the current pick, the unlock flags and the limited-time list in PrefsManager. The swap button
 * leads to OnSwitchClick, which flips between the pair. A repeating one-second CountDown runs down
 * a limited-time timer. Choose marks the slot and tells GameManager to change character, and
 * mIsChoosed makes later swaps apply the new character too.
 */
using UnityEngine;
using DG.Tweening;

public class UIFruit : MonoBehaviour
{
    public UIEventListener uiEvent;

    public UISprite icon;
    public UISprite bg;

    public GameObject loc;
    public GameObject choose;
    public GameObject swap;
    public GameObject timeLimit;
    public UILabel time;

    /// <summary>
    /// True when the slot is usable because a limited-time fruit is active for it or one of its
    /// fruits is unlocked; read through isActive.
    /// </summary>
    private bool mFlag;
    private int mFruitID;
    private bool mIsChoosed;
    /// <summary>
    /// Time left on the shown limited-time fruit, taken from GetLimitTimeLeft and reduced by one on
    /// each CountDown tick.
    /// </summary>
    private int mTime;

    public bool isActive {get{return mFlag;}}

    void OnDisable()
    {
        // Stops the CountDown repeat; after the slot is enabled again, Init or OnSwitchClick must
        // run to restart the timer.
        CancelInvoke();
    }

    public void Init(int i)
    {
        // A refresh replaces a running countdown rather than adding a second one.
        CancelInvoke();
        bool isLimit = SceneSingleton<PrefsManager>.Instance.curLimitFruit.Contains(i);
        bool isLimit2 = false;
        int j = -1;

        // Only slots 0 to 5 have an alternate; for example, slot 2 pairs with fruit 17.
        if (i < 6)
        {
            j = i + 15;
            isLimit2 = SceneSingleton<PrefsManager>.Instance.curLimitFruit.Contains(i+15);
        }

        if (isLimit || isLimit2)
        {
            mFlag = true;
            
            if (j >= 0)
            {
                bool isUnlock = SceneSingleton<PrefsManager>.Instance.fruitUnlock[i];
                bool isUnlock2 = SceneSingleton<PrefsManager>.Instance.fruitUnlock[j];

                mFruitID = SceneSingleton<PrefsManager>.Instance.fruit;

                // Neither member of the pair is the current pick, so fruit i is preferred if it is
                // limited or unlocked and j is the fallback; swap is offered only when the other
                // member is also available.
                if (mFruitID != i && mFruitID != j)
                {
                    if (isLimit || isUnlock)
                    {
                        mFruitID = i;
                        swap.Active(isLimit2 || isUnlock2);
                    }
                    else
                    {
                        mFruitID = j;
                        swap.Active(false);
                    }
                }
                else
                {
                    // The current pick is in this pair, so it is kept and swap is shown only if
                    // the other member is limited or unlocked; for example, pick j with i unlocked
                    // shows swap.
                    swap.Active( (mFruitID == i && (isLimit2 || isUnlock2)) || (mFruitID == j && (isLimit || isUnlock)) );
                }

                icon.ChangeSprite(Data.FruitList[mFruitID].uiName);

                loc.Active(false);
                bg.SetColor(Color.white);
                icon.SetColor(Color.white);

                choose.Active(false);

                // Only the shown fruit's own limit drives the timer, so a pair whose limited
                // member is not shown gets no countdown.
                if (SceneSingleton<PrefsManager>.Instance.curLimitFruit.Contains(mFruitID))
                {
                    mTime = SceneSingleton<PrefsManager>.Instance.GetLimitTimeLeft(mFruitID);

                    timeLimit.Active();
                    time.SetHour(mTime);
                    
                    // The first tick comes one second after the starting value is displayed.
                    InvokeRepeating("CountDown", 1f, 1f);
                }
                else
                {
                    timeLimit.Active(false);
                }
            }
            else
            {
                // For slots of 6 or above, a limit on i always shows fruit i with its countdown.
                mFruitID = i;
                icon.ChangeSprite(Data.FruitList[mFruitID].uiName);

                loc.Active(false);
                bg.SetColor(Color.white);
                icon.SetColor(Color.white);

                choose.Active(false);

                mTime = SceneSingleton<PrefsManager>.Instance.GetLimitTimeLeft(mFruitID);

                timeLimit.Active();
                time.SetHour(mTime);
                
                InvokeRepeating("CountDown", 1f, 1f);
            }
        }
        else
        {
            timeLimit.Active(false);

            if (i < 6)
            {
                bool isUnlock = SceneSingleton<PrefsManager>.Instance.fruitUnlock[i];
                bool isUnlock2 = SceneSingleton<PrefsManager>.Instance.fruitUnlock[i+15];

                // The alternate is shown when only it is unlocked or it is the current pick;
                // otherwise fruit i is shown, even when both are locked.
                if ((!isUnlock && isUnlock2) || SceneSingleton<PrefsManager>.Instance.fruit == i+15)
                {
                    mFruitID = i+15;
                    icon.ChangeSprite(Data.FruitList[mFruitID].uiName);
                }
                else
                {
                    icon.ChangeSprite(Data.FruitList[i].uiName);
                     mFruitID = i;
                }

                mFlag = isUnlock || isUnlock2;

                loc.Active(!mFlag);
                // Locked slots are dimmed to 0.3 grey and show the lock icon.
                bg.SetColor(mFlag ? Color.white : new Color(0.3f, 0.3f, 0.3f));
                icon.SetColor(mFlag ? Color.white : new Color(0.3f, 0.3f, 0.3f));
                choose.Active(false);
                // Without a limit, swapping needs both members to be unlocked.
                swap.Active(isUnlock && isUnlock2);
            }
            else
            {
                mFruitID = i;
                mFlag = SceneSingleton<PrefsManager>.Instance.fruitUnlock[i];
                icon.ChangeSprite(Data.FruitList[i].uiName);
                loc.Active(!mFlag);
                bg.SetColor(mFlag ? Color.white : new Color(0.3f, 0.3f, 0.3f));
                icon.SetColor(mFlag ? Color.white : new Color(0.3f, 0.3f, 0.3f));
                choose.Active(false);
            }
        }
    }

    public void Choose(bool flag = true)
    {
        mIsChoosed = flag;
        choose.Active(flag);

        if (flag)
        {
            SceneSingleton<GameManager>.Instance.ChangeCharacter(mFruitID);
        }
    }

    /// <summary>
    /// IDs above 5 are treated as alternates and move down by 15, and others move up, so 17 becomes
    /// 2 and 2 becomes 17; this assumes the slot is one of the paired slots 0 to 5.
    /// </summary>
    public void OnSwitchClick()
    {
        if (mFruitID > 5)
        {
            mFruitID -= 15;
        }
        else
        {
            mFruitID += 15;
        }

        if (SceneSingleton<PrefsManager>.Instance.curLimitFruit.Contains(mFruitID))
        {
            mTime = SceneSingleton<PrefsManager>.Instance.GetLimitTimeLeft(mFruitID);

            timeLimit.Active();
            time.SetHour(mTime);

            // The old repeat is cancelled before the restart so that two countdowns never run
            // together.
            CancelInvoke();
            InvokeRepeating("CountDown", 1f, 1f);
        }
        else
        {
            timeLimit.Active(false);
        }

        icon.ChangeSprite(Data.FruitList[mFruitID].uiName);

        // A chosen slot applies the swapped fruit as the character at once.
        if (mIsChoosed)
        {
            SceneSingleton<GameManager>.Instance.ChangeCharacter(mFruitID);
        }
    }

    /// <summary>
    /// A second tap on a slot that is already chosen acts as a swap, but only while the swap button
    /// is showing.
    /// </summary>
    public void ClickTwice()
    {
        if (mIsChoosed && swap != null && swap.activeInHierarchy)
        {
            OnSwitchClick();
        }
    }

    void CountDown()
    {
        mTime--;
        time.SetHour(mTime);

        // At zero the repeat stops and the timer is hidden; the rest of the slot's state is not
        // refreshed until Init runs again.
        if (mTime <= 0)
        {
            CancelInvoke();
            timeLimit.Active(false);
        }
    }
}
