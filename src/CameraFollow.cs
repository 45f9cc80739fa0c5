/*
 * Keeps the camera at a fixed offset from the player, easing toward it each physics step from Move
 * until Stop. ResetPos snaps to the offset, and Flip toggles a FlipCamera fetched lazily from the
 * same object. ToDemoState stops following and tweens the camera up and back over 1.5 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class CameraFollow : BaseMonoBehaviour 
{
	private Transform mTarget;			
    private Vector3 mOffset = new Vector3(0, 11.51599f, -12.5675f);
	private float mSmoothing = 8f;	
    private bool mIsMoving = false;		

    private FlipCamera mFlip;

	void Start () 
	{
		mTarget = GameManager.Instance.player.transform;
	}
	
	void FixedUpdate ()
	{
        if(mIsMoving){
    		// The lerp factor is 8 times fixedDeltaTime, so at a 0.02 s step it closes 16% of the
    		// remaining gap.
    		mTrans.SetPos(Vector3.Lerp(mTrans.position, mTarget.position + mOffset, mSmoothing * Time.fixedDeltaTime));
        }
	}

    /// <summary>
    /// 强制重置位置
    /// </summary>
    public void ResetPos()
    {
        mTrans.SetPos(mTarget.position + mOffset); 
    }

    public void Flip(bool flag)
    {
        if(mFlip == null)
        {
            mFlip = GetComponent<FlipCamera>();
        }

        mFlip.Enable(flag);
    }

    public bool Move()
    {
        // Returns true only on the call that starts following.
        if(!mIsMoving)
        {
            mIsMoving = true;
            return true;
        }
        return false;
    }

    public void Stop()
    {
        mIsMoving = false;
    }
    
    public void ToDemoState()
    {
        Stop();
        mTrans.DOMove(mTrans.position + new Vector3(0, 20.565f, -17.4043f), 1.5f).SetEase(Ease.InQuad);
    }

    public Vector3 GetCenter()
    {
        return mTrans.position;
    }
}
