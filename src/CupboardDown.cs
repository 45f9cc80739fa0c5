/*
 * Drives the lower cupboard door animator from player enter and exit, and plays a closing sound
 * only if the door is still in its open state on exit.
 */
using UnityEngine;

public class CupboardDown : MonoBehaviour {
	public Animator anim;
    
    void OnTriggerEnter(Collider other) {
        if (other.tag.Equals("Player")) {
            anim.SetBool("openDown", true);
        }
    }
    
    void OnTriggerExit(Collider other) {
        if (other.tag.Equals("Player")) {
			anim.SetBool("closeDown", true);
			if(anim.GetCurrentAnimatorStateInfo(0).IsName("Down_Open")){
	            GlobalSingleton<AudioManager>.Instance.PlaySound("cupboard_door_off");	
			}
        }
    }
}
