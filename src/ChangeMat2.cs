/*
 * Uses mat1 when r is zero and mat2 for any other value.
 */
using UnityEngine;

public class ChangeMat2 : ChangeMat {
	public Material mat1;
	public Material mat2;
	
    public override void Change(int r) {
		if(r == 0){
			renderer.material = mat1;
		}
		else{
			renderer.material = mat2;
		}
    }
}
