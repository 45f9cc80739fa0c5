/*
 * A player-triggered launcher. On entry in the Move state it marks itself active, plays a suction
 * sound and broadcasts ChangeStep with the next step index. A later PlayInterval makes only active
 * instances play their animation, then particles and a launch sound 0.45 s on. RestartLevel
 * returns it to idle.
 */
using UnityEngine;

//中转器
public class Interver : MonoBehaviour
{
    public GameObject particle;
    public Transform animObj;

    Animator mAnim;
    bool mActive;
    float mLastTriggerTime = 0;

    void Start()
    {
        mAnim = transform.parent.GetComponent<Animator>();
        MsgCenter.AddListener("PlayInterval", Play);
        MsgCenter.AddListener("RestartLevel", Revert);
    }

    void OnDestroy()
    {
        MsgCenter.RemoveListener("PlayInterval", Play);
        MsgCenter.RemoveListener("RestartLevel", Revert);
    }

    void OnTriggerEnter(Collider other)
    {
        if(GameManager.Instance.player.state != PlayerState.Move)
        {
            return;
        }

        if (other.IsTagOf("Player"))
        {
            // Ignores repeat entries within 0.6 s of the last accepted one.
            if ((Time.time - mLastTriggerTime < 0.6f))
            {
                return;
            }
            mLastTriggerTime = Time.time;

            mActive = true;
            AudioManager.Instance.PlaySound("cannon_suck", 0.8f);

            MsgCenter.SendMsg("ChangeStep", GameManager.Instance.curStep + 1);
        }
    }

    public void Play(object obj)
    {
        if(mActive)
        {
            mActive = false;
            mAnim.Play("Play");
            Invoke("PlayParticle", 0.45f);
        }
    }

    void PlayParticle()
    {
        particle.Active(true);
        particle.particleSystem.Play();
        AudioManager.Instance.PlaySound("cannon_launch", 0.8f);
    }

    void Revert(object obj = null)
    {
        mActive = false;
        particle.Active(false);
        mAnim.Play("Idle");
    }
}
