/*
 * Paints with an image of what a camera sees instead of with the brush's own texture. Awake points
 * cam at a temporary render texture the size of the screen. On each collision-stay frame that
 * touches an InkCanvas, the painter moves the camera to its own position plus offset. It clips a
 * brush-sized image from that render, flips it vertically, and swaps it in as the brush texture
 * for a single Paint call, then restores the original texture. In debug mode each clip is copied
 * into a texture that OnGUI draws in a 200-pixel box at the top-left corner.
 */
#region Using Directives
using System.Linq;
using UnityEngine;
using Es.InkPainter;
using Es.InkPainter.Effective;
#endregion

namespace Es.InkPainter.Sample
{
    /// <summary>
    /// 衝突接触ペインター.
    /// </summary>
    [RequireComponent(typeof (Collider))]
    public class CollisionReflectionPainter : MonoBehaviour
    {
        /// <summary>
        /// ブラシのプロパティがセットされたもの
        /// </summary>
        [SerializeField]
        private Brush brush;

        /// <summary>
        /// 反射画像を写すカメラ
        /// </summary>
        [SerializeField]
        private Camera cam;

        /// <summary>
        /// カメラのオフセット
        /// </summary>
        [SerializeField]
        private Vector3 offset;

        /// <summary>
        /// デバッグ用反射画像の表示
        /// </summary>
        [SerializeField]
        private bool debugMode;

        /// <summary>
        /// 反射画像先の描画先
        /// </summary>
        private RenderTexture rt;

        /// <summary>
        /// デバッグ用
        /// </summary>
        private RenderTexture debug;

        /// <summary>
        /// デバッグ用反射が切り抜かれた画像を表示.
        /// </summary>
        public void OnGUI()
        {
            if (debugMode)
            {
                GUI.Box(new Rect(0f, 0f, 200f, 200f), "ReflectionImage");
                GUI.DrawTexture(new Rect(0f, 0f, 200f, 200f), debug);
            }
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        private void Awake()
        {
            // Screen-sized target with a 16-bit depth buffer; it is released in OnDestroy.
            rt = RenderTexture.GetTemporary(Screen.width, Screen.height, 16);

            if (debugMode)
            {
                // The debug texture is created only if debugMode is already on when Awake runs.
                debug = new RenderTexture(brush.BrushTexture.width, brush.BrushTexture.height, 16);
            }

            cam.targetTexture = rt;
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void OnDestroy()
        {
            RenderTexture.ReleaseTemporary(rt);
        }

        /// <summary>
        /// 衝突を検出.
        /// </summary>
        /// <param name="collision"></param>
        public void OnCollisionStay(Collision collision)
        {
            if (cam == null)
                return;

            // This check comes first because First throws when no element matches.
            if (!collision.contacts.Any(p => p.otherCollider.GetComponent<InkCanvas>() != null))
                return;

            cam.transform.position = this.transform.position + offset;

            // Only the first contact that touches a canvas is painted in each call.
            var contact = collision.contacts.First(p => p.otherCollider.GetComponent<InkCanvas>() != null);
            var inkCanvas = contact.otherCollider.GetComponent<InkCanvas>();

            // The clip is the size of the brush texture, so it can take that texture's place in
            // the brush.
            RenderTexture reflectionClip = RenderTexture.GetTemporary(brush.BrushTexture.width, brush.BrushTexture.height);
            GrabArea.Clip(brush.BrushTexture, brush.Scale, rt, Vector3.one * 0.5f, brush.RotateAngle, GrabArea.GrabTextureWrapMode.Clamp, reflectionClip, true);

            // テクスチャの上下判定を逆にして描画する
            ReverseUV.Vertical(reflectionClip, reflectionClip);

            if (debugMode)
            {
                Graphics.Blit(reflectionClip, debug);
            }

            // The brush object is shared, so its original texture is saved here and put back after
            // painting; otherwise later paints would keep using the released clip.
            var tmp = brush.BrushTexture;
            brush.BrushTexture = reflectionClip;

            inkCanvas.Paint(brush, contact.point);

            // The temporary clip is released every call, so a new one is requested on the next
            // collision.
            RenderTexture.ReleaseTemporary(reflectionClip);

            brush.BrushTexture = tmp;
        }
    }
}
