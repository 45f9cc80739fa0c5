using UnityEngine;

/// <summary>
/// Projected shadow of the ball and the enemies. Only the settings are kept: the light it is cast
/// from, whether the projector is on, and the casting distance.
/// </summary>
public class CharacterShadowTest_ObviRia : MonoBehaviour
{
    public Transform lightTrans;
    public bool projectorEnabled = true;
    public float defaultCastingDistance = 30f;
    public float shortCastingDistance = 10f;

    private float mCastingDistance = -1f;

    public float castingDistance
    {
        get { return mCastingDistance < 0 ? defaultCastingDistance : mCastingDistance; }
    }

    public void SetLightTrans(Transform trans)
    {
        lightTrans = trans;
    }

    public void EnableProjector(bool flag)
    {
        projectorEnabled = flag;
    }

    public void ShortCastingDistance()
    {
        mCastingDistance = shortCastingDistance;
    }

    public void RevertCastingDistance()
    {
        mCastingDistance = defaultCastingDistance;
    }
}
