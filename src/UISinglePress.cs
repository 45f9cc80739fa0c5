using UnityEngine;

/// <summary>
/// Passes a one-finger drag (the OnDrag message NGUI's UICamera sends) on to onDrag.
/// </summary>
public class UISinglePress : MonoBehaviour
{
    public UIEventListener.VectorDelegate onDrag;

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
            onDrag(gameObject, delta);
    }
}
