/*
 * Plays a particle burst and flies every particle in a straight line from where it spawned to a
 * target point, then stops and clears the system once lifeTime has passed. Play stores the target
 * and zeroes mTime, which LateUpdate treats as the signal to snapshot positions on its first
 * playing frame.
 */
using UnityEngine;

public class EffectStars : MonoBehaviour
{
  private ParticleSystem mPS;
  private ParticleSystem.Particle[] mParr;
  private Vector3[] mPoses;
  private int mI;
  private int mL;
  private float mTime;
  private float mT;

  public float lifeTime = 2f;
  public float speed = 0.4f;
  private Vector3 mDesPos;

  void Awake()
  {
    Init();
  }

  void LateUpdate()
  {
    if (mPS.isPlaying)
    {
      if (mTime == 0)
      {
        // The first frame after Play captures the burst's particles and where they start from.
        mL = mPS.GetParticles(mParr);
        for (mI = 0; mI < mL; mI++)
        {
          mPoses[mI] = mParr[mI].position;
        }
      }
      mTime += Time.deltaTime;
      mT = mTime / lifeTime;
      // With lifeTime 2, particles reach mDesPos after 2 s of frame time and the following frame
      // stops the effect.
      if (mT > 1)
      {
        mPS.Stop(true);
        mPS.Clear(true);
      }
      else
      {
        for (mI = 0; mI < mL; mI++)
        {
          mParr[mI].position = Vector3.Lerp(mPoses[mI], mDesPos, mT);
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
      mPS.startLifetime = lifeTime;
      mPS.startSpeed = speed;
    }
  }

  public void Play(Vector3 desPos)
  {
    Init();
    if (mPS.isStopped)
    {
      mDesPos = desPos;
      mTime = 0;
      mPS.Play(true);
    }
  }
}
