/*
 * Paints marks with the player's brush on this enemy's ink canvas where the player keeps touching
 * it. It resets the enemy's position and motion when the level restarts or enemies are reset. At
 * most one paint happens per frame, because Update re-arms a flag that each paint clears.
 */
using UnityEngine;
using Es.InkPainter;

[RequireComponent(typeof(InkCanvas))]
public class Enemy : BaseMonoBehaviour {
    private PlayerCtrl mPlayer;
    private InkCanvas mCanvas;
    private Vector3 mLastPaintPos = Vector3.zero;
    private Vector3 mContactPos = Vector3.zero;
    private Vector3 mStartPos;
    private bool mFlag = true;
    private Transform mCol;

    void Start() {
		mPlayer = SceneSingleton<GameManager>.Instance.player;
        mCanvas = GetComponent<InkCanvas>();
        mStartPos = mTrans.localPosition;
        CharacterShadowTest_ObviRia csTest = GetComponent<CharacterShadowTest_ObviRia>();
        if (csTest != null) {
            csTest.SetLightTrans(SceneSingleton<GameManager>.Instance.GetBallLightTrans());
        }        
		MsgCenter.AddListener("RestartLevel", Revert);
        MsgCenter.AddListener("ResetEnemy", Revert);
    }
    
    void OnDestroy() {
		MsgCenter.RemoveListener("RestartLevel", Revert);
		MsgCenter.RemoveListener("ResetEnemy", Revert);
    }
    
	void Update(){
		mFlag = true;
	}

	void Revert(object obj = null){
		mTrans.rigidbody.velocity = Vector3.zero;
		mTrans.rigidbody.angularVelocity = Vector3.zero;
		mTrans.SetLocalPos(mStartPos);
	}

    void OnCollisionEnter(Collision collision) {
        if (collision.transform.IsTagOf( "Player")) {
            // Only the last player transform that touched this enemy counts as a painting source
            // in OnCollisionStay.
            mCol = collision.transform;
        }
    }

    void OnCollisionStay(Collision collision) {
        if (mFlag && mPlayer.canPaint && collision.transform == mCol) {
            mContactPos = mTrans.InverseTransformPoint(collision.contacts[0].point);
            // Contacts are compared in local space, so a new mark must be more than 0.1 units from
            // the last one.
            if ((mContactPos - mLastPaintPos).sqrMagnitude > 0.01f) {
				mFlag = false;
                mLastPaintPos = mContactPos;
                // A random rotation varies each stamp; it is set on the player's shared brush.
                mPlayer.brush.RotateAngle = Random.Range(0, 360);
				mCanvas.Paint(
			        mPlayer.brush,
			        collision.contacts[0].point,
			        null);
            }
        }
    }
}
