/*
 * Pushes every rigidbody in the trigger along its up or forward axis each physics step, and loops
 * a fan sound while the player is inside unless this is a demo fan.
 */
using UnityEngine;

public class Fan : BaseMonoBehaviour {
    public bool isUp;
    public bool isDemo;
	public float force = 3.0f;

    void OnTriggerEnter(Collider other) {
        if (isDemo) { return; }

        if (other.IsTagOf("Player")) {
			GlobalSingleton<AudioManager>.Instance.PlaySound("fan", true);
        }
    }
    
    void OnTriggerStay(Collider other) {
        other.rigidbody.AddForce((isUp ? mTrans.up : mTrans.forward) * force);
    }
    
    void OnTriggerExit(Collider other) {
        if (isDemo) { return; }

        if (other.IsTagOf("Player")) {
			GlobalSingleton<AudioManager>.Instance.StopSound("fan");
        }
    }
}
