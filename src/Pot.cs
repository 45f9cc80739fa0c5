/*
 * Tilts a target rigidbody around z from 0 to 90 degrees in upTime seconds when the player enters
 * the trigger. It pauses 0.1 seconds, swings back at the same speed and then becomes idle and able
 * to trigger again.
 */
using UnityEngine;

public class Pot : MonoBehaviour 
{
	public Rigidbody target;
	public Transform reference;
	public float upTime = 0.35f;
	private bool mIsIdle = true;
	
	private bool mIsUp;
	private bool mIsDown;

	private float mAngle;
	private float mStep;

	private void Start()
	{
		// With upTime 0.35, each physics step adds 90 * dt / 0.35 degrees, so the swing reaches 90
		// in 0.35 seconds.
		mStep = 1/upTime;
	}
	
	private void FixedUpdate()
	{
		if(mIsUp) {
			mAngle += 90 * Time.fixedDeltaTime * mStep;
			if(mAngle > 90) {
				mAngle = 90;
				mIsUp = false;
				Invoke("Down", 0.1f);
			}
			reference.localEulerAngles = new Vector3(0, 0, mAngle);
			// The angle is built on the reference transform, and its world rotation is applied to
			// the body through MoveRotation.
			target.MoveRotation(reference.rotation);
		}
		if(mIsDown) {
			mAngle -= 90 * Time.fixedDeltaTime * mStep;
			if(mAngle < 0) {
				mAngle = 0;
				mIsDown = false;
				mIsIdle = true;
			}
			reference.localEulerAngles = new Vector3(0, 0, mAngle);
			target.MoveRotation(reference.rotation);
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(mIsIdle && other.IsTagOf("Player")) {
			mIsUp = true;
			mIsIdle = false;
		}
	}

	void Down()
	{
		mIsDown = true;
	}
}
