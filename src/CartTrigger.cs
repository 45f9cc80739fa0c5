/*
 * Passes player enter and exit events on this trigger to the Cart on its parent, starting or
 * stopping its motion.
 */
using UnityEngine;

public class CartTrigger : MonoBehaviour {
	private Cart mCart;
	
	void Start () {
		mCart = transform.parent.GetComponent<Cart>();
	}
    
    void OnTriggerEnter(Collider other) {
        if (other.IsTagOf("Player")) {
            mCart.Trigger(true);
        }
    }
    
    void OnTriggerExit(Collider other) {
        if (other.IsTagOf("Player")) {
            mCart.Trigger(false);
        }
    }
}
