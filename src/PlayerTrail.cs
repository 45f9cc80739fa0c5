/*
 * Moves a trail renderer along with the player in LateUpdate, after the player has moved that
 * frame. Move snaps to the player before the trail is enabled so no streak is drawn from an old
 * position. Stop hides the trail.
 */
using UnityEngine;


public class PlayerTrail : BaseMonoBehaviour 
{
	private Transform mTarget;
	private bool mIsActive;

	private TrailRenderer mTrailRenderer;

	protected override void Awake()
	{
		base.Awake();
		mTrailRenderer = GetComponent<TrailRenderer>();
	}

	private void Start()
	{
		mTarget = SceneSingleton<GameManager>.Instance.player.transform;
	}

	private void LateUpdate()
	{
		if(mIsActive) {
			mTrans.position = mTarget.position;
		}
	}

	public void Move()
	{
		mTrans.position = mTarget.position;
		mIsActive = true;
		mTrailRenderer.enabled = true;
	}

	public void Stop()
	{
		mIsActive = false;
		mTrailRenderer.enabled = false;
	}

	public void ChangeColor(Color color)
	{
		mTrailRenderer.material.color = color;
	}
}
