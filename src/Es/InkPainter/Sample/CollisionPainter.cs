/*
 * Paints at every contact point on each InkCanvas it keeps touching, but only once every wait
 * physics steps (three by default). FixedUpdate counts the steps, and OnCollisionStay paints when
 * the count is reached and then resets it to zero. Awake tints this object's own material with the
 * brush color, so the painter matches the ink it leaves.
 */
#region Using Directives
#endregion

namespace Es.InkPainter.Sample
{
    using UnityEngine;

    /// <summary>
    /// ペインター：衝突
    /// </summary>
    [RequireComponent(typeof(Collider), typeof(MeshRenderer))]
    public class CollisionPainter : MonoBehaviour
    {
        #region Field
        /// <summary>
        /// ペイントに使うブラシ.
        /// </summary>
        [SerializeField]
        private Brush brush;

        /// <summary>
        /// カウント
        /// </summary>
        private int waitCount;

        /// <summary>
        /// ペイントを待機する最大数
        /// </summary>
        [SerializeField]
        private int wait = 3;
        #endregion

        #region Function
        /// <summary>
        /// 初期化.
        /// </summary>
        public void Awake()
        {
            // Reading .material gives this renderer its own material instance, so the tint does
            // not change other objects.
            GetComponent<MeshRenderer>().material.color = this.brush.Color;
        }

        /// <summary>
        /// 経過時間更新.
        /// </summary>
        public void FixedUpdate()
        {
            waitCount++;
        }

        /// <summary>
        /// 衝突検知.
        /// </summary>
        /// <param name="collision"></param>
        public void OnCollisionStay(Collision collision)
        {
            // Skipping the contact until enough steps have passed throttles painting during a long
            // touch.
            if (waitCount < wait)
                return;

            waitCount = 0;

            // Every contact with a canvas in this collision is painted, not only the first one.
            foreach (var contact in collision.contacts)
            {
                var inkCanvas = contact.otherCollider.GetComponent<InkCanvas>();

                if (inkCanvas != null)
                {
                    inkCanvas.Paint(brush, contact.point);
                }
            }
        }
        #endregion
    }
}
