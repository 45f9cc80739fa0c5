/*
 * Opens the upper cupboard trap when the player enters and flags it to close on exit. On level
 * restart it returns the animator to its default state and clears all three door flags, including
 * those CupboardDown sets.
 */
using UnityEngine;

public class CupboardUp : MonoBehaviour {
	public Animator anim;
    
    void Start () {
        MsgCenter.AddListener("RestartLevel", Revert);
    }
    
    void OnDestroy() {
        MsgCenter.RemoveListener("RestartLevel", Revert);
    }
    
    void OnTriggerEnter(Collider other) {
        if (other.tag.Equals("Player")) {
			anim.Play("Up_Open", -1, 0);
			anim.SetBool("closeUp", false);
			GlobalSingleton<AudioManager>.Instance.PlaySound("cupboard_trap_on");
        }
    }
    
    void OnTriggerExit(Collider other) {
        if (other.tag.Equals("Player")) {
			anim.SetBool("closeUp", true);
        }
    }
    
    void Revert(object obj = null) {
		anim.Play("Default");
		anim.SetBool("closeUp", false);
		anim.SetBool("openDown", false);
		anim.SetBool("closeDown", false);
    }
}
