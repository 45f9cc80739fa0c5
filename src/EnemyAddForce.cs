/*
 * Gives the linked enemy body one impulse of 2 along this trigger's forward axis the first time
 * the player enters; a level restart re-arms it.
 */
using UnityEngine;

public class EnemyAddForce : MonoBehaviour {
    public Rigidbody enemy;
    private bool mHasTrigger = false;

    void OnTriggerEnter(Collider other) {
        if (!mHasTrigger && other.tag.Equals("Player") && enemy != null) {
            enemy.AddForce(2.0f * transform.forward, ForceMode.Impulse);
            mHasTrigger = true;
        }
    }
    
    void Start () {
        MsgCenter.AddListener("RestartLevel", Revert);
    }
    
    void OnDestroy() {
        MsgCenter.RemoveListener("RestartLevel", Revert);
    }
    
    void Revert (object obj = null) {
        mHasTrigger = false;
    }
}
