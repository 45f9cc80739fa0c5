/*
 * Base for components that switch material by an integer choice.
 */
using UnityEngine;

public abstract class ChangeMat : MonoBehaviour {
    public int type = 0;

    public abstract void Change( int r );
	
}
