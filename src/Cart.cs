/*
 * Moves a cart along one local axis of its parent while a player stands in its trigger. Each
 * physics step it adds gravity, takes away friction, clamps the cart to a range and spins a wheel
 * to match. CartTrigger calls Trigger to start or stop the motion, and a level restart puts the
 * cart back in its starting pose.
 */
using UnityEngine;
using Es.InkPainter;
using DG.Tweening;

public class Cart : BaseMonoBehaviour {
    public Animator blockAnim;
	public int blockNum = 6;
	public Transform wheel;
	public bool isX;
	
	public bool useRange;
	public float min;
	public float max;
	
	Rigidbody mBody;
	Transform mParent;
	Vector3 mGravity;
	Vector3 mA;
	Vector3 mV;
	Vector3 mInitPos;
	Vector3 mInitAngles;
	Vector3 mDesPos;
	bool mIsMoving;
	bool mSend;
	float mFric = 10;
	
	protected override void Awake(){
		base.Awake();
		mBody = mTrans.rigidbody;
		mParent = mTrans.parent;
		mInitPos = mTrans.localPosition;
		mInitAngles = mTrans.localEulerAngles;
		mGravity = Physics.gravity;
		if(!useRange){
			// The range is centred on zero and scaled by 1.26 per block; with blockNum 6, max = (3
			// - 0.5) * 1.26 = 3.15 and min = -3.15.
			max = (blockNum / 2f - 0.5f) * 1.26f;
			min = -max;
		}
	}
	
	void Start(){
		if(blockAnim != null){
			// The restart handler is only subscribed when a block animator is set.
			MsgCenter.AddListener("RestartLevel", Revert);
		}
	}
	
	void OnDestroy(){
		if(blockAnim != null){
			MsgCenter.RemoveListener("RestartLevel", Revert);
		}
	}
	
	void FixedUpdate(){
		if(mIsMoving){
			mA = mParent.InverseTransformDirection(mGravity);
            mA.y = 0;
            if (isX)
            {
                mA.z = 0;
            }
            else
            {
                mA.x = 0;
            }
			// Below a speed of 0.05, gravity along the axis must exceed the friction of 10 before
			// the cart starts; otherwise acceleration is zeroed.
			if(mV.sqrMagnitude < 0.0025f){
				if(mA.sqrMagnitude < mFric * mFric){
					mA = Vector3.zero;
				}else if(isX){
					mA.x -= mFric * Mathf.Sign(mA.x);
				}else{
					mA.z -= mFric * Mathf.Sign(mA.z);
				}
			}else{
				if(isX){
					mA.x -= mFric * Mathf.Sign(mV.x);
				}else{
					mA.z -= mFric * Mathf.Sign(mV.z);
				}
				// CartMove is sent once per Trigger(true), on the first step the cart is actually
				// moving.
				if(mSend){
					mSend = false;
					MsgCenter.SendMsg("CartMove");
				}
			}
            mV += mA * Time.fixedDeltaTime;
			mDesPos = mTrans.localPosition + mV * Time.fixedDeltaTime;
            if (isX)
            {
                // Reaching either end clamps the position and drops all velocity, so the cart
                // stops dead.
                if (!mDesPos.x.IsBetween(min, max))
                {
                    mDesPos.x = mDesPos.x.Clamp(min, max);
                    mV = Vector3.zero;
                }
            }
            else
            {
                if (!mDesPos.z.IsBetween(min, max))
                {
                    mDesPos.z = mDesPos.z.Clamp(min, max);
                    mV = Vector3.zero;
                }
            }
			wheel.Rotate(
                Vector3.forward,
				-mTrans.InverseTransformDirection(mParent.TransformDirection(mV)).x * 0.42f,
				Space.Self);
			mBody.MovePosition(mParent.TransformPoint(mDesPos));
		}
	}
	
	public void Trigger(bool flag){
		mIsMoving = flag;
		if(flag){
			if(blockAnim != null){
				blockAnim.Play("Open");
			}
			mSend = true;
		}
	}
		
	void Revert(object obj = null){
		mTrans.SetLocalPos(mInitPos).SetLocalEulerAngles(mInitAngles);
		if(blockAnim != null){
			blockAnim.Play("Idle");
		}
		mV = Vector3.zero;
		mIsMoving = false;
	}
}
