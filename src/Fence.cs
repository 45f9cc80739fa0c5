/*
 * Cycles a fence down and up on a timer. When the player is caught under it, it spawns a burst
 * effect chosen by the current fruit, recolours the fence with that fruit's paint colour and kills
 * the player by squashing. Down plays the drop and schedules Up after 0.35 plus stay seconds, and
 * InvokeRepeating restarts this every period. Hits are ignored for one second after the last
 * squash.
 */
using UnityEngine;
using DG.Tweening;

public class Fence : MonoBehaviour {
    public float startTime = 0.5f;
    public float period = 3.0f;
    public float stay = 0.5f;
    private Animator mAnim;
    private float mLastTime;
    private Material mMat;
    private int mLastFruit = -1;
    private bool mHasChanged;
    private Tweener mTween;

    void Start() {
        mAnim = GetComponentInParent<Animator>();
        // With the default values, the fence drops at 0.5 s and every 3 s after that, and rises
        // 0.85 s after each drop.
        InvokeRepeating("Down", startTime, period);
        mMat = renderer.material;
    }

    void Down() {
        mAnim.Play("Down", -1, 0);
        Invoke("Up", 0.35f + stay);
    }

    void Up() {
        mAnim.Play("Up" , -1, 0);
    }
    
    void OnCollisionEnter(Collision collision) {
        GameObject player = collision.gameObject;
        if (Time.time - mLastTime > 1.0f && player.IsTagOf("Player")) {
            Vector3 posInLoc = transform.InverseTransformPoint(player.transform.position);
            // Only a player positioned within these local y and z bounds counts as squashed.
            if (posInLoc.y.IsBetween(-0.6f, -0.9f) && posInLoc.z.IsBetween(-0.2f, 0.2f)) {
                // Fruit values not listed below keep this default effect.
                string prefab = "effct_zhapoSui_bai";
                switch(SceneSingleton<PrefsManager>.Instance.fruit) {
                    case 3:
                    case 4:
                    case 5:
                    case 11:
                    case 13:
                    case 15:
                    case 19:
                        prefab = "effct_zhapoSui_hong";
                        break;
                    case 1:
                    case 10:
                    case 12:
                    case 18:
                        prefab = "effct_zhapoSui_L";
                        break;
                    case 0:
                    case 6:
                    case 16:
                    case 20:
                        prefab = "effct_zhapoSui_lv";
                        break;
                    case 7:
                        prefab = "effct_zhapoSui_zi";
                        break;
                    case 8:
                        prefab = "effct_zhapoSui_lan";
                        break;
                }
                Transform effect = Tools.InstantiateRes("Game/Effect/" + prefab).transform;
                effect.SetParent(transform.parent);
                effect.ResetLocalPos();
                effect.SetLocalEulerAngles(new Vector3(-90, 0, 0));
                // The effect removes itself after four seconds.
                Destroy(effect.gameObject, 4.0f);
                // Recolouring happens only when the fruit differs from the one last applied, and
                // any running tween is killed first so two tweens never write the material at
                // once.
                if (mLastFruit != SceneSingleton<PrefsManager>.Instance.fruit) {
					mLastFruit = SceneSingleton<PrefsManager>.Instance.fruit;
					if (mTween != null) { mTween.Kill(); }
					// After the first change, the shader index stays at 1 and the colour fades
					// from the current colour to the new one over 0.2 s.
					if (mHasChanged == true) {
						mMat.SetFloat("_Index", 1);
						float a = 0;
						Color start = mMat.color;
						Color end = SceneSingleton<PrefsManager>.Instance.curFruit.paintColor;
					    mTween = DOTween.To(() => a, x => a = x, 1, 0.2f)
					    .OnUpdate(()=> {
							mMat.color = Color.Lerp(start, end, a);
						});
					} else {
						// On the first change, the colour is set at once and _Index is tweened
						// from 0 to 1 over 0.2 s.
						float a = 0;
						mMat.color = SceneSingleton<PrefsManager>.Instance.curFruit.paintColor;
					    mTween = DOTween.To(() => a, x => a = x, 1, 0.2f)
					    .OnUpdate(()=> {
							mMat.SetFloat("_Index", a);
						});
						mHasChanged = true;
					}
                }
                SceneSingleton<GameManager>.Instance.SquashDead();
                mLastTime = Time.time;
            }
        }
    }
}
