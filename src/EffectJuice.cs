/*
 * Plays a particle burst tinted with the current fruit's UI colour, then pulls every live particle
 * back to the zero position and stops. Play schedules Reverse after lifeTime × ratio seconds;
 * Reverse snapshots particle positions into mPoses and sets mIsReversed; LateUpdate then lerps
 * each particle from its snapshot until the remaining lifetime runs out.
 */
using UnityEngine;

public class EffectJuice : MonoBehaviour
{
  private ParticleSystem mPS;
  private ParticleSystem.Particle[] mParr;
  private Vector3[] mPoses;
  private int mI;
  private int mL;
  private bool mIsReversed;
  private float mTime;
  private float mT;

  public float lifeTime = 1.4f;
  public float speed = 0.6f;
  public float ratio = 0.5f;
  public float startSize = 0.05f;

  void Awake()
  {
    Init();
  }

  void LateUpdate()
  {
    if (mIsReversed && mPS.isPlaying)
    {
      mTime += Time.deltaTime;
      // With the defaults the pull-back lasts 1.4 × (1 − 0.5) = 0.7 s, so mT passes 1 after 0.7 s
      // of frame time.
      mT = mTime / (lifeTime * (1 - ratio));
      if (mT > 1)
      {
        mIsReversed = false;
        mPS.Stop(true);
        mPS.Clear(true);
      }
      else
      {
        for (mI = 0; mI < mL; mI++)
        {
          mParr[mI].position = Vector3.Lerp(mPoses[mI], Vector3.zero, mT);
        }
        mPS.SetParticles(mParr, mL);
      }
    }
  }

  private void Init()
  {
    if (mPS == null)
    {
      mPS = GetComponent<ParticleSystem>();
      mParr = new ParticleSystem.Particle[mPS.maxParticles];
      mPoses = new Vector3[mParr.Length];
    }
    mPS.startLifetime = lifeTime;
    mPS.startSpeed = speed;
    mPS.startSize = startSize;
  }

  public void Play()
  {
    Init();
    // A call while the burst or its pull-back is still running is ignored.
    if (mPS.isStopped)
    {
      mPS.startColor = SceneSingleton<PrefsManager>.Instance.curFruit.uiColor;
      mPS.Play(true);
      mIsReversed = false;
      Invoke("Reverse", lifeTime * ratio);
    }
  }

  private void Reverse()
  {
    mIsReversed = true;
    mTime = 0;
    mL = mPS.GetParticles(mParr);
    for (mI = 0; mI < mL; mI++)
    {
      mPoses[mI] = mParr[mI].position;
    }
  }
}
