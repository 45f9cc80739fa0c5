// Stand-in for NGUI 3.x widgets (UIWidget, UISprite, UITexture, UILabel, UIProgressBar), UIEventListener and NGUITools.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    Color mColor = Color.white;
    int mWidth = 100, mHeight = 100;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { var c = mColor; c.a = value; mColor = c; } }
    public int width { get { return mWidth; } set { mWidth = value < 2 ? 2 : value; } }
    public int height { get { return mHeight; } set { mHeight = value < 2 ? 2 : value; } }

    public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UISprite : UIWidget
{
    float mFill = 1f;
    public string spriteName;
    public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    float mFill = 1f;
    public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UILabel : UIWidget
{
    string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

// NGUI's event relay: UICamera's OnClick/OnDrag/OnDragEnd messages are forwarded to the delegates.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public VectorDelegate onDrag;
    public VoidDelegate onDragEnd;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }
}

public static class NGUITools
{
    // One extension method serves NGUITools.AddChild(parent, prefab) and parent.AddChild(prefab).
    public static GameObject AddChild(this GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            var t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}
