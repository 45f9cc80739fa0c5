/*
 * Launches a Player or Enemy along the bread's up axis when it collides within 0.1 seconds of the
 * parent BreadMaker's last Up. The bread then stays disarmed for one second.
 */
using UnityEngine;

public class Bread : BaseMonoBehaviour
{
    private BreadMaker mBM;
    public float force = 2;

    private bool mFlag = true;

    private void Start()
    {
        mBM = mTrans.parent.GetComponent<BreadMaker>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(mFlag && Time.time - mBM.lastUpTime < 0.1f){
            if(collision.transform.IsTagOf("Player") || collision.transform.IsTagOf("Enemy"))
            {
                Vector3 pos = mTrans.InverseTransformPoint(collision.transform.position);
                pos.y = 0;
                // Only bodies within 0.8 local units horizontally of the center (0.8 squared is
                // 0.64) get the impulse, but the cooldown starts either way.
                if(pos.sqrMagnitude < 0.64f)
                {
                    collision.rigidbody.AddForce(force * mTrans.up, ForceMode.Impulse);
                }

                Invoke("ResetFlag", 1);
                mFlag = false;
            }
        }
    }

    private void ResetFlag()
    {
        mFlag = true;
    }
}
