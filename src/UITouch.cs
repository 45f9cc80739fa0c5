/*
 * Rotates the stage from touch drags, or from the device gyroscope when gyro mode is on, and
 * passes the result to GameManager.
 */
using UnityEngine;

/// <summary>
/// 旋转场景
/// </summary>
public class UITouch : MonoBehaviour
{
    private GameManager mGame;
    private bool mIsUseGyro = false;

    // Use this for initialization
    void Start()
    {
        mGame = GameManager.Instance;
        this.GetComponent<UISinglePress>().onDrag += RotateStage;
    }

    private void RotateStage(GameObject go, Vector2 delta)
    {
        if (mIsUseGyro)
            return;

        // After DPI scaling, the delta is multiplied by 0.15 and clamped to ±4 per axis. For
        // example, a scaled swipe of (60, 10) gives (9, 1.5), which becomes (4, 1.5).
        delta = Phone.ScaleVector2ByDpi(delta) * 0.1f * 1.5f;
        delta.x = delta.x.Clamp(-4.0f, 4.0f);
        delta.y = delta.y.Clamp(-4.0f, 4.0f);

        mGame.RotateStage(delta);
    }

    void FixedUpdate()
    {
        if (mIsUseGyro)
        {
            Quaternion tilt = Input.gyro.attitude;
            // The gyro components are reordered to the stage's axes. The x and z Euler angles are
            // wrapped into -180..180 and then clamped to ±45 degrees.
            Quaternion attitude = new Quaternion(tilt.y, tilt.z, tilt.x, tilt.w);

            Vector3 gyro = attitude.eulerAngles;
            gyro.x = Mathf.Clamp(Mathf.DeltaAngle(0, gyro.x), -45, 45);
            gyro.z = Mathf.Clamp(Mathf.DeltaAngle(0, gyro.z), -45, 45);
            mGame.SetStageRotate(new Vector2(gyro.x, - gyro.z));
        }
    }
}
