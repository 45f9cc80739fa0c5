/*
 * At start, points the character shadow component, if present, at the game manager's ball light.
 */
using UnityEngine;

public class EnemyShadowSet : MonoBehaviour {
    void Start() {
        CharacterShadowTest_ObviRia csTest = GetComponent<CharacterShadowTest_ObviRia>();
        if (csTest != null) {
            csTest.SetLightTrans(SceneSingleton<GameManager>.Instance.GetBallLightTrans());
        }        
    }
}
