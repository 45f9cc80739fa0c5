/*
 * Quit confirmation dialog that pauses the game while open: enabling sets timeScale to 0 and
 * disabling restores it to 1. Back is ignored until the entry slide has finished.
 */
using UnityEngine;
using DG.Tweening;

public class UIExit : MonoBehaviour {
	public Transform panel;
	public GameObject tomorrow;

	public Transform t_label;
	public UISprite t_icon;
	public GameObject t_ad;

	private bool mHasInit = false;

	void OnEnable()
	{
		mHasInit = false;
		int y = 65;
		// The panel's target y is 26 while day is below maxDay, otherwise 65.
		if (PrefsManager.Instance.day < PrefsManager.Instance.maxDay) {
			y = -4 + 30;
		}
		// SetUpdate(true) runs the tween on unscaled time, which it needs because timeScale is set
		// to 0 just after.
		panel.DOLocalMoveYNew (-800, y, 0.25f).SetUpdate (true).OnComplete (() => {
			mHasInit = true;
		});
		Time.timeScale = 0;
		if (PrefsManager.Instance.day < PrefsManager.Instance.maxDay) {
			tomorrow.Active(false);
		} else {
			// On these days the ad marker is swapped for a fruit icon. FruitList index 6, 7 or 8
			// is chosen by dayFree.
			if (PrefsManager.Instance.day == 1 || PrefsManager.Instance.dayFree == 3 || PrefsManager.Instance.dayFree == 6) {
				t_ad.Active(false);
				t_icon.gameObject.Active(true);
				t_label.SetLocalPosX(-69);
				int index = 6;
				if (PrefsManager.Instance.dayFree == 3) {
					index = 7;
				} else if (PrefsManager.Instance.dayFree == 6) {
					index = 8;
				}
				t_icon.SetSprite(Data.FruitList[index].uiName);
			}
		}
	}

	void OnDisable()
	{
		Time.timeScale = 1;
	}

	void OnClick()
	{
		Back ();
	}

	public void OnBtnYesClick()
	{
		Application.Quit ();
	}

	public void Back()
	{
		if (mHasInit) {
			mHasInit = false;
			panel.DOLocalMoveY(-800, 0.25f).SetUpdate (true).OnComplete (() => {
				gameObject.Active (false);
			});
		}
	}
}
