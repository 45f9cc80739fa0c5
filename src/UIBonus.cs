/*
 * Runs a timed bonus round screen. On enable it resets the countdown display, and 1.5 seconds
 * later it pops in the title and hint and slides the clock down. StartCount runs one linear tween
 * over mTotalTime seconds. The tween's update callback fills the timer sprite and steps the
 * seconds label. On completion it notifies DemoManager, shows the times-up banner and schedules
 * AddJuice and End. SetJuice flashes a count and, on exact threshold matches, a rating sprite.
 * Each stored tweener is killed before it is replaced, so repeated calls restart an animation
 * instead of overlapping it.
 */
using UnityEngine;
using DG.Tweening;

public class UIBonus : MonoBehaviour {
	public GameObject title;
	public GameObject hint;
	public GameObject timesUp;
	public Transform clock;
	public UISprite timeFill;
	public UILabel timeCount;
	
	public UILabel count;
	public UILabel addJuice;
	public UISprite level;

	/// <summary>
	/// Shared by SetJuice and the StartCount completion, so either one can kill the other's running
	/// count animation.
	/// </summary>
	Tweener mCountTween;
	Tweener mCountScaleTween;
	
	Tweener mLevelTween;
	Tweener mLevelScaleTween;

	/// <summary>
	/// Round length in seconds: the tween duration, the starting label and the divisor of the fill
	/// ratio.
	/// </summary>
	int mTotalTime = 30;
	void OnEnable()
	{
		timeFill.fillAmount = 0;
		timeCount.SetText (mTotalTime);
		timeCount.SetColor (Color.white);
		count.SetText (0).SetAlpha (0);
		title.Active (false);
		hint.Active (false);
		timesUp.Active (false);
		level.gameObject.Active (false);
		addJuice.gameObject.Active (false);
		// Starts raised; ShowBonus slides it down to 0.
		clock.SetLocalPosY (80);
		Invoke ("ShowBonus", 1.5f);
	}

	void ShowBonus()
	{
		title.Active (true);
		title.transform.SetScale (0.5f).DOScale (1, 0.4f).SetEase(Ease.OutBack);

		hint.Active (true);
		hint.transform.SetScale (0.5f).DOScale (1, 0.4f).SetEase(Ease.OutBack);

		clock.DOLocalMoveY (0, 0.4f);

		UIManager.Instance.uiMain.HideJuice ();
	}

	public void StartCount()
	{
		title.transform.DOScale (0, 0.4f).SetEase (Ease.InBack).OnComplete (() => {
			title.Active(false);
		});
		hint.Active (false);
	
		// t falls from mTotalTime to 0, and c is the next whole second to display. With 30, the
		// label reads 30 until t drops below 29, then shows 29 and moves c to 28.
		float t = mTotalTime;
		int c = mTotalTime - 1;
		DOTween.To (()=> t, x=> t = x, 0, mTotalTime).SetEase (Ease.Linear).OnUpdate (() => {
			// The fill grows as t falls; t = 12 gives 1 - 12/30 = 0.6.
			timeFill.fillAmount = 1 - t / mTotalTime;
			if (t < c) {
				// The colour switches when 5 is displayed and stays until OnEnable resets it to
				// white.
				if (c == 5) {
					timeCount.SetColor (Tools.NewColor (255, 73, 73, 255));
				}
				timeCount.SetText (c--);
			}
		}).OnComplete (() => {
			// The update step never shows 0, because t only reaches 0 and never drops below it, so
			// 0 is set here.
			timeCount.SetText (0);
			timesUp.Active (true);
			timesUp.transform.SetScale (0.5f).DOScale (1, 0.4f).SetEase(Ease.OutBack);
			DemoManager.Instance.TimesUp();
			UIManager.Instance.uiMain.ShowJuice();
			count.SetAlpha(1);
			if (mCountTween != null)
			{
				mCountTween.Kill(false);
			}
			if (mCountScaleTween != null)
			{
				mCountScaleTween.Kill(false);
			}
			mCountScaleTween = count.transform.SetScale (0.5f).DOScale (1, 0.4f).SetEase(Ease.OutBack);
			// AddJuice runs 1 s after the round ends and End runs 4 s after it, so End comes after
			// AddJuice's 2-second flight.
			Invoke ("AddJuice", 1f);
			Invoke ("End", 4);
		});
	}

	void AddJuice()
	{
		// Five times the demo's count; juice 7 shows "+35ml".
		int juice = DemoManager.Instance.juice * 5;
		addJuice.gameObject.Active (true);
		addJuice.transform.SetLocalPos (Vector3.zero);
		addJuice.SetText ("+" + juice + "ml");
		addJuice.transform.SetScale (0.5f).DOScale (1, 0.4f).SetEase(Ease.OutBack);
		// After a 1 s pause the label flies to the main juice display, converted to UI local
		// coordinates, while shrinking. The player's total is credited only when the shrink
		// finishes.
		addJuice.transform.DOLocalMove (UIManager.Instance.GetUILocalPos (UIManager.Instance.uiMain.juice.transform.position), 1f).SetDelay (1);
		addJuice.transform.DOScale (0.3f, 1f).SetDelay (1).OnComplete (() => {
			addJuice.gameObject.Active (false);
			GameManager.Instance.player.AddCurJuice (juice);
			UIManager.Instance.uiMain.UpdateJuice(juice);
		});
	}
	
	void End()
	{
		DemoManager.Instance.DemoEnd();
	}

	public void SetJuice(int c)
	{
		count.SetText (c).SetAlpha(1);
		if (mCountTween != null) {
			mCountTween.Kill(false);
		}
		// The fade to transparent starts after 1 s.
		mCountTween = count.DOAlpha (0, 1).SetDelay (1).SetEase (Ease.InQuad);
		if (mCountScaleTween != null) {
			mCountScaleTween.Kill(false);
		}
		mCountScaleTween = count.transform.SetScale (0.5f).DOScale (1, 0.4f).SetEase(Ease.OutBack);
		
		Bonus bonus = GameManager.Instance.curBonus;
		// Exact matches only, tested in the order good, great, excellect, perfect. If two
		// thresholds are equal, the earlier one wins; other counts leave the rating untouched.
		if (c == bonus.good) {
			SetLevel("ui_Good");
		}
		else if (c == bonus.great) {
			SetLevel("ui_Great");
		}
		else if (c == bonus.excellect) {
			SetLevel("ui_Excellect");
		}
		else if (c == bonus.perfect) {
			SetLevel("ui_Perfect");
		}
	}

	void SetLevel(string spriteName)
	{
		level.gameObject.Active (true);
		level.ChangeSprite (spriteName).SetAlpha (1);
		if (mLevelTween != null) {
			mLevelTween.Kill(false);
		}
		mLevelTween = level.DOAlpha (0, 1).SetDelay (1).SetEase (Ease.InQuad);
		if (mLevelScaleTween != null) {
			mLevelScaleTween.Kill(false);
		}
		mLevelScaleTween = level.transform.SetScale (0.5f).DOScale (1, 0.4f).SetEase(Ease.OutBack);
	}
}
