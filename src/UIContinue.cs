/*
 * Offers a continue after the player fails. On enable it sets the video callbacks, then shows the
 * continue button or goes straight to the lose screen. The button is shown when a free continue is
 * stored or, with none, when a video ad is ready. The button runs a five-second countdown through
 * InvokeRepeating alongside a matching fill tween. From 2 seconds a no-thanks label appears, and
 * at 0 ShowRetry hands over to UIManager.Lose. Tapping spends a free continue at once, or requests
 * a video whose close callback resumes the step. Analytics events are logged at each stage.
 */
using UnityEngine;
using DG.Tweening;

public class UIContinue : MonoBehaviour {
	public UILabel count;
	public UITexture adFill;
	public GameObject freeContinue;
	public GameObject blackPoint;
	public UILabel freeCount;
	public GameObject noThanks;

	PlayerCtrl mPlayer;
	/// <summary>
	/// Blocks repeated ad requests while one is pending; ShowBtnAD clears it each time the button
	/// appears.
	/// </summary>
	bool mHasClicked = false;
	int mSecondsLeft;
	UITweener mCountTween;
	Tweener mFillTween;
	float mLastInvokeTime = 0;
	void OnEnable()
	{
		// Assignment replaces any handlers set elsewhere rather than adding to them.
		Platform.videoClosed = OnClose;
		Platform.videoSkipped = ContinueInvoke;
		if (mPlayer == null) {
			mPlayer = GameManager.Instance.player;
		}
		noThanks.Active (false);
		bool show = false;
		int free = PrefsManager.Instance.freeContinue;
		// On step 0, while painting is still possible, nothing is offered and the retry path is
		// taken.
		if (GameManager.Instance.curStep == 0 && mPlayer.canPaint) {
		} else {
			bool isAdReady = false, hasFreeContinue = false;
			if (free <= 0) {
				if (Platform.CheckNetworkAccess ()) {
					// Levels below 50 log the _1 events and levels 50 to 100 log the _2 events.
					// Higher levels log only the Ad event.
					if (PrefsManager.Instance.currentLevel < 50) {
						Flurry.LogEvent ("Level", "level_ad_1", PrefsManager.Instance.currentLevel + 1);
					} else if (PrefsManager.Instance.currentLevel < 101) {
						Flurry.LogEvent ("Level", "level_ad_2", PrefsManager.Instance.currentLevel + 1);
					}
					Flurry.LogEvent ("Ad", "ad_video", "ad");
				}
				if (Platform.IsVideoAdsReady ()) {
					if (PrefsManager.Instance.currentLevel < 50) {
						Flurry.LogEvent ("Level", "level_adready_1", PrefsManager.Instance.currentLevel + 1);
					} else if (PrefsManager.Instance.currentLevel < 101) {
						Flurry.LogEvent ("Level", "level_adready_2", PrefsManager.Instance.currentLevel + 1);
					}
					Flurry.LogEvent ("Ad", "ad_video", "adready");
					isAdReady = true;
				}
			} else {
				hasFreeContinue = true;
			}
			if (isAdReady || hasFreeContinue) {
				show = true;
				ShowBtnAD ();
				freeContinue.Active (hasFreeContinue);
				// The badge appears only with more than one free continue: 3 is drawn white, 5 or
				// more in the other colour.
				blackPoint.Active (free > 1);
				if (free > 1) {
					freeCount.SetText (free);
					freeCount.SetColor (free < 5 ? Color.white : Tools.NewColor (240, 108, 108, 255));
				}
			}
		}
		if (!show) {
			ShowRetry();
		}
	}

	public void OnBtnADClick()
	{
		if (PrefsManager.Instance.freeContinue > 0) {
			PrefsManager.Instance.AddFreeContinue (-1);
			ADContinue ();
		} else {
			if (mHasClicked) {return;}
			mHasClicked = true;
			if (PrefsManager.Instance.currentLevel < 50) {
				Flurry.LogEvent ("Level", "level_adtap_1", PrefsManager.Instance.currentLevel + 1);
			} else if (PrefsManager.Instance.currentLevel < 101) {
				Flurry.LogEvent ("Level", "level_adtap_2", PrefsManager.Instance.currentLevel + 1);
			}
			Flurry.LogEvent ("Ad", "ad_video", "adtap");
			// With one second or less left, the repeating tick is replaced by a single tick a
			// second later. That tick drops the count to zero or below and so reaches ShowRetry,
			// unless ADContinue hides the screen first.
			if (mSecondsLeft <= 1) {
				CancelInvoke ("CountDown");
			}
			GameManager.Instance.ShowVideoAD ();
			if (mSecondsLeft <= 1) {
				Invoke ("CountDown", 1);
			}
		}
	}

	public void OnClose()
	{
		if (PrefsManager.Instance.currentLevel < 50) {
			Flurry.LogEvent ("Level", "level_adSuccess_1", PrefsManager.Instance.currentLevel + 1);
		} else if (PrefsManager.Instance.currentLevel < 101) {
			Flurry.LogEvent ("Level", "level_adSuccess_2", PrefsManager.Instance.currentLevel + 1);
		}
		Flurry.LogEvent ("Ad", "ad_video", "adsuccess");
		ADContinue();
	}

	void ADContinue()
	{
		// Hiding first fires OnDisable, which stops the countdown and fill before the step
		// restarts.
		gameObject.SetActive (false);
		GameManager.Instance.RestartStep ();
		UIManager.Instance.uiMain.PlayRefillEffectJuice ();
	}

	public void Continue()
	{
	}

	void ShowBtnAD()
	{
		mHasClicked = false;
		if (mCountTween == null) {
			mCountTween = count.GetComponent<UITweener>();
		}
		mCountTween.ResetToBeginning ();
		mCountTween.PlayForward ();
		// Five seconds, matching the five-second fill tween below.
		mSecondsLeft = 5;
		count.SetText (mSecondsLeft);
		InvokeRepeating ("CountDown", 1, 1);
		adFill.SetColor (PrefsManager.Instance.curFruit.uiColor);
		adFill.fillAmount = 1;
		mFillTween = DOTween.To (() => adFill.fillAmount, x => adFill.fillAmount = x, 0, 5).SetEase (Ease.Linear);
	}

	void OnDisable()
	{
		CancelInvoke ("CountDown");
		if (mFillTween != null) {
			mFillTween.Kill(false);
		}
	}

	void CountDown()
	{
		mLastInvokeTime = Time.time;
		// The pre-decrement makes the first tick, at 1 s, show 4. The label reaches 2, and
		// no-thanks appears, after 3 s.
		count.SetText (--mSecondsLeft);
		if (mSecondsLeft <= 2) {
			if (!noThanks.activeInHierarchy) {
				noThanks.Active (true);
				noThanks.GetComponent<UILabel> ().DOAlpha (0, 0.6f, 0.4f);
			}
		}
		if (mSecondsLeft <= 0) {
			ShowRetry();
		}
	}

	void ShowRetry()
	{
		// Cancelled before deactivating, so no further tick can call Lose a second time.
		CancelInvoke ("CountDown");
		gameObject.Active (false);
		UIManager.Instance.Lose ();
	}

	void ContinueInvoke()
	{
	}

	public void OnBgClick()
	{
		// A background tap only dismisses the screen once no-thanks is showing, that is, from two
		// seconds left.
		if (noThanks.activeInHierarchy) {
			ShowRetry();
		}
	}
}
