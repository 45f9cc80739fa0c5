/*
 * Paints the player's brush onto this object's InkCanvas where the player touches it. On contact
 * begin, it filters by the Player tag and remembers that transform. While contact lasts and the
 * player can paint, it paints only after the player has moved far enough since the last paint.
 */
using Es.InkPainter;
using UnityEngine;

public class SpecialTrack : MonoBehaviour
{
    PlayerCtrl mPlayer;
    InkCanvas mCanvas;
    Vector3 mLastPaintPos = Vector3.zero;
    Transform mColTrans;
    ContactPoint[] mContacts;
    Brush mBrush;
    int i, l, c;
    bool mFlag = true;
    void Start()
    {
        mPlayer = SceneSingleton<GameManager>.Instance.player;
        mCanvas = GetComponent<InkCanvas>();
        mBrush = mPlayer.brush;
    }
    /// <summary>
    /// 防止Collision大量发生导致绘画的次数多
    /// 使每帧只绘画一次
    /// </summary>
    private void Update()
    {
        mFlag = true;
    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.IsTagOf("Player"))
        {
            mColTrans = collision.transform;
        }
    }
    void OnCollisionStay(Collision collision)
    {
        if (mFlag && mPlayer.canPaint)
        {
            if (collision.transform == mColTrans)
            {
                // A squared distance above 0.01 means more than 0.1 units of movement since the
                // last paint.
                if ((mColTrans.position - mLastPaintPos).sqrMagnitude > 0.01f)
                {
                    mLastPaintPos = mColTrans.position;
                    mContacts = collision.contacts;
                    if (mContacts == null || mContacts.Length <= 0)
                        return;
                    // Each paint uses a random brush angle.
                    mBrush.RotateAngle = Random.Range(0, 360);
                    mCanvas.Paint(mBrush, mContacts[0].point);
                    // c counts the paints made. After the first contact, at most one more contact
                    // point is painted, and only if it is more than 0.3 units (0.09 squared) from
                    // the first.
                    c = 1;
                    for (i = 1, l = mContacts.Length; i < l; i++)
                    {
                        if ((mContacts[i].point - mContacts[0].point).sqrMagnitude > 0.09F)
                        {
                            mCanvas.Paint(mBrush, mContacts[i].point);
                            c++;
                            if (c >= 2)
                                break;
                        }
                    }
                }
            }
        }
    }
}
