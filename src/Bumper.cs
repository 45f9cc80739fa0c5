/*
 * Pushes a colliding player horizontally away from the bumper's center and briefly squashes its
 * first child with a tween.
 */
using UnityEngine;
using DG.Tweening;

public class Bumper : BaseMonoBehaviour{

    public float force = 1;

    private Transform mChild;

    private DG.Tweening.Tweener mTween;

    private void Start()
    {
        mChild = mTrans.GetChild(0);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.IsTagOf("Player"))
        {
            Vector3 pos = mTrans.InverseTransformPoint(collision.transform.position);
            // Contacts more than 0.6 local units above or below the center are ignored, such as
            // landing on top.
            if(pos.y.Abs() > 0.6f)
                return;
            
            AudioManager.Instance.PlaySound("bumper");
            pos.y = 0;
            pos = pos.normalized;

            collision.rigidbody.AddForce(mTrans.TransformDirection(pos) * force, ForceMode.Impulse);

            // A running squash tween is killed so the new one starts from the squashed scale.
            if(mTween != null)
                mTween.Kill(false);

            mTween = mChild.SetScale(new Vector3(0.85f, 1, 0.85f)).DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        }
    }
}
