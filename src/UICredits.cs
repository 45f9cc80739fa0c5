/*
 * Slides the credits panels and back button in with Init and out with Back. mHasInit blocks Back
 * until the entry slide finishes and stops a second exit, which ends by returning to the main UI.
 */
using UnityEngine;
using DG.Tweening;

public class UICredits : BaseMonoBehaviour {
	public Transform btnBack;
	public Transform left;
	public Transform right;

	bool mHasInit = false;
	public void Init()
	{
		mHasInit = false;
		left.DOLocalMoveXNew (-385, -85, 0.25f);
		right.DOLocalMoveXNew (416, 116, 0.25f);
		btnBack.DOLocalMoveXNew (-96, 0, 0.25f).OnComplete (() => {
			mHasInit = true;
		});
	}

	private void OnClick()
	{
		Back ();
	}

	public void Back()
	{
		if (mHasInit) {
			mHasInit = false;
			left.DOLocalMoveX(-385, 0.25f);
			right.DOLocalMoveX(416, 0.25f);
			btnBack.DOLocalMoveX(-96, 0.25f).OnComplete (() => {
				GameObjectExtension.Active(mGO, false);
				UIManager.Instance.ShowUIMain();
			});
		}
	}
}
