/*
 * Pushes rigidbodies inside the trigger along its forward axis each physics step until their
 * forward speed reaches 8.
 */
using UnityEngine;

public class Conveyor : BaseMonoBehaviour {
    public float force = 2.0f;
    private float mMaxSpeed = 8.0f;

    void OnTriggerStay(Collider other) {
        if (mTrans.InverseTransformDirection(other.rigidbody.velocity).z < mMaxSpeed) {
            other.rigidbody.AddForce(mTrans.forward * force);
        }
    }
}
