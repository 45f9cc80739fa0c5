/*
 * Spawns a flame particle effect under this object on its first firing. It then either keeps the
 * flame burning or fires it for duration every period, and can spin a full turn every
 * rotatePeriod. isFire tells FlameTrigger when the flame is lethal.
 */
using UnityEngine;
using DG.Tweening;

public class Flamethrower : MonoBehaviour {
	public bool isConstant;
    public float startTime = 0.5f;
    public float period = 1.0f;
    public float duration = 0.5f;
	public bool isFixed = true;
	public bool isClockwise = true;
	public float rotatePeriod = 1.0f;
	
	public bool isFire { get; private set; }
	
	private ParticleSystem mParticle;
	// Use this for initialization
	void Start () {
		if(!isFixed){
			// A loop count of -1 repeats the linear spin forever.
			transform.DOLocalRotate(new Vector3(0, isClockwise ? 360 : -360, 0), rotatePeriod, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
		}
        if (isConstant) {
            ConstantFire();
        } else {
            isFire = false;
            InvokeRepeating("Fire", startTime, period);       
        }
	}
	
    void Fire() {
        ConstantFire();
        Invoke("EndFire", duration);
    }
    
    void ConstantFire(){
        // The effect is created once and reused by every later firing.
        if (mParticle == null){
            Transform flame = Tools.InstantiateRes("Game/Effect/effect_penFire").transform;
            flame.parent = transform;
            flame.SetLocalPos(new Vector3(0, 0.76f, 0)).SetLocalEulerAngles(new Vector3(0, -90, 0));
            mParticle = flame.particleSystem;
        }
        isFire = true;
        mParticle.Play(true);
    }

    void EndFire() {
        mParticle.Stop(true);
        isFire = false;
    }
}
