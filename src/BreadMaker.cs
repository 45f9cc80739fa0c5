/*
 * Cycles an animator between Up and Down. Up first fires after startTime and Down stayTime later,
 * and each repeats every period seconds. Up stamps lastUpTime, which child Bread reads for its
 * launch window. Outside demo mode, Up plays a sound when the player is within 10 units, and
 * RestartLevel restarts the schedule from Idle.
 */
using UnityEngine;

public class BreadMaker : MonoBehaviour
{
    public bool isDemo;//demo场景上不需要播放声音
    public float startTime = 5;
    public float stayTime = 1;
    public float period = 5;

    public float lastUpTime{ get; private set; }

    private Animator mAnim;

    private void Start()
    {
        mAnim = GetComponent<Animator>();
        InvokeRepeating("Up", startTime, period);
        InvokeRepeating("Down", startTime + stayTime, period);

        if(!isDemo){//demo 和品牌音乐 需要播放的单独处理
            MsgCenter.AddListener("RestartLevel", Revert);
        }
    }

    private void OnDestroy()
    {
        if(!isDemo){
            MsgCenter.RemoveListener("RestartLevel", Revert);
        }
    }

    private void Up()
    {
        mAnim.Play("Up");
        lastUpTime = Time.time;

        if(!isDemo){
            if((GameManager.Instance.player.transform.position - transform.position).sqrMagnitude < 100)
            AudioManager.Instance.PlaySound("bread_up", 0.7f);
        }
    }

    private void Down()
    {
        mAnim.Play("Down");
    }

    private void Revert(object obj = null)
    {
        // This clears both repeating calls so re-registering them does not double the schedule.
        CancelInvoke();
        mAnim.Play("Idle");
        InvokeRepeating("Up", startTime, period);
        InvokeRepeating("Down", startTime + stayTime, period);
    }
}
