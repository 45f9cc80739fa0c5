/*
 * Plays the barrel's fall once a player has touched it and it has tipped far enough. Contact arms
 * a flag, Update tests gravity in local space, and on firing it plays Down, sends BarrelDown and
 * queues a sound. RestartLevel returns it to Idle and disarms it.
 */
using UnityEngine;

public class Barrel : BaseMonoBehaviour
{
    private Animator mAnim;

    private Vector3 mGravity;
    private Vector3 mLocalGravity;
    private bool mFlag;

    private void Start()
    {
        mAnim = mTrans.parent.GetComponent<Animator>();

        mGravity = Physics.gravity;

        MsgCenter.AddListener("RestartLevel", Revert);
    }

    private void OnDestroy()
    {
        MsgCenter.RemoveListener("RestartLevel", Revert);
    }

    private void Update()
    {
        if(mFlag){
            mLocalGravity = mTrans.InverseTransformDirection(mGravity);
            // This fires only when the part of gravity along the local x axis is below -10, so the
            // tilt needed depends on the gravity magnitude set in Physics.
            if(mLocalGravity.x < -10){
                mAnim.Play("Down");
                mFlag = false;
                MsgCenter.SendMsg("BarrelDown");

                Invoke("PlaySound", 0.35f);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(!mFlag && other.IsTagOf("Player")){
            mFlag = true;
        }
    }

    private void Revert(object obj = null)
    {
        mAnim.Play("Idle");
        mFlag = false;
    }

    private void PlaySound()
    {
        AudioManager.Instance.PlaySound("glass_fall");
    }
}
