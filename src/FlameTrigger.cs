/*
 * Kills the player by scorching while they stay in this trigger and the parent flamethrower is
 * firing, at most once per 0.1 s.
 */
using UnityEngine;

public class FlameTrigger : MonoBehaviour {
	private Flamethrower mThrower;
	
	private float mLastTime;
	
	// Use this for initialization
	void Start () {
		mThrower = GetComponentInParent<Flamethrower>();
	}
	
	void OnTriggerStay(Collider other){
		if(mThrower.isFire && Time.time - mLastTime > 0.1f && other.IsTagOf("Player")){
			SceneSingleton<GameManager>.Instance.ScorchDead();
			mLastTime = Time.time;
		}
	}
}
