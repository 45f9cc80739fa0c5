/*
 * Spins the object about the world up axis in each physics step at speed degrees per second. With
 * useStay it turns in quarter-turn steps and pauses stayTime seconds after each one. A
 * RestartLevel message, listened for from Start until OnDestroy, restores the starting local
 * rotation and clears the step state.
 */
using UnityEngine;

public class RotateStage : BaseMonoBehaviour
{
    public float speed = 180;

    Vector3 mStartAngles;
    public bool useStay;
    public float stayTime = 0.1F;
    float mTime;
    /// <summary>
    /// 旋转的角度
    /// </summary>
    float mAngle;
    /// <summary>
    /// 是否完成一页旋转
    /// </summary>
    bool mIsStay;
    void Start()
    {
        mStartAngles = mTrans.localEulerAngles;
        MsgCenter.AddListener("RestartLevel", Revert);
    }
    private void OnDestroy()
    {
        MsgCenter.RemoveListener("RestartLevel", Revert);
    }
    void FixedUpdate()
    {
        if (useStay)
        {
            if (mIsStay)
            {
                mTime += Time.fixedDeltaTime;
                if (mTime > stayTime)
                {
                    mTime = 0;
                    mIsStay = false;
                }
            }
            else
            {
                mTrans.Rotate(Vector3.up, speed * Time.fixedDeltaTime, Space.World);
                // Uses the absolute speed so a negative speed, which turns the other way, still
                // counts toward the quarter turn.
                mAngle += speed.Abs() * Time.fixedDeltaTime;
                if (mAngle > 90)
                {
                    // Subtracting 90 instead of zeroing carries the overshoot into the next step.
                    mAngle -= 90;
                    mTime = 0;
                    mIsStay = true;
                }
            }
        }
        else
            mTrans.Rotate(Vector3.up, speed * Time.fixedDeltaTime, Space.World);
    }
    void Revert(object obj = null)
    {
        mTrans.SetLocalEulerAngles(mStartAngles);
        mTime = 0;
        mAngle = 0;
        mIsStay = false;
    }
}
