/*
 * Shows the juice collection screen. Init fills in the total and the milestone progress, then lays
 * out a three-column grid of UIJuice cells inside a draggable roller. Cells in mJuices are reused,
 * new ones are instantiated as needed and surplus ones destroyed, so repeated Init calls leave
 * exactly the needed number. Dragging moves the roller vertically, and on release it springs back
 * within 0 to 165 units per extra row. While enabled, an ads banner is shown if GameManager allows
 * it.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using System;

public class UIFootMark : BaseMonoBehaviour {
	public GameObject roller;
	public UILabel total;
	public UILabel nextMile;
	public UIEventListener dragger;
	public UIProgressBar progress;
	public UISprite totalFill;
	public GameObject next;
	public UISprite nextFruit;
	public UISprite up;
	public Transform down;

	private List<UIJuice> mJuices = new List<UIJuice> ();
	bool mHasInit = false;
	/// <summary>
	/// Index of the last grid row; set by InitList and used to limit scrolling.
	/// </summary>
	int mLine = 0;
	void OnEnable()
	{
		if (GameManager.Instance.canShowAdsBanner) {
			Platform.ShowAdsBanner();
		}
	}

	void OnDisable()
	{
		Platform.HideAdsBanner ();
	}

	public void Init()
	{
		mHasInit = false;

		dragger.onDrag = DragRoller;
		dragger.onDragEnd = DragRollerEnd;
		
		roller.transform.SetLocalPosY (0);

		total.SetText (PrefsManager.Instance.totalJuice + " ml");
		totalFill.SetColor (PrefsManager.Instance.GetCurMixedColor ());
		if (PrefsManager.Instance.currentMile < Data.JuiceList.Count) {
			int amount = Data.JuiceList [PrefsManager.Instance.currentMile].amount;
			nextMile.SetText ("Next milestone:  " + amount + "ml");
			// Ratio of the total to the next milestone; 300 of 500 gives 0.6.
			progress.value = (float)PrefsManager.Instance.totalJuice / amount;
			int index = PrefsManager.Instance.currentMile;
			// Maps the milestone to a fruit index: 0 stays 0, 1 to 4 become 2 to 5, and 5 becomes
			// 9.
			if (index > 4) {
				index += 4;
			} else if (index > 0) {
				index++;
			}
			nextFruit.ChangeSprite (Data.FruitList[index].uiName);
		} else {
			nextMile.SetText ("Complete!");
			progress.value = 1;
			next.Active (false);
			up.transform.SetLocalPosY (-194);
			up.SetDimensions(400, 218);
			down.SetLocalPosY (90);
		}
		InitList ();
		mHasInit = true;
	}

	public void Back()
	{
		if (mHasInit) {
			mHasInit = false;
			mGO.Active(false);
			UIManager.Instance.ShowUIMain();
		}
	}
	
	void InitList()
	{
		var sorts = PrefsManager.Instance.GetSortJuices();
		int c = 0;
		for (int i = 0; i < sorts.Length; i++) {
			// Only juices with an amount above zero get a cell, unless the list has exactly one
			// entry.
			if (sorts.Length == 1 || sorts[i].juice > 0) {
				if (c < mJuices.Count) {
					mJuices [c].Init(sorts[i]);
				} else {
					var go = NGUITools.AddChild (roller, ResCenter.LoadPrefab ("UI/Juice"));
					// Columns sit at x = -144, 0 and 144, and rows start at y = 160 and step down
					// by 165; cell 4 lands at (0, -5).
					go.transform.SetLocalPos (new Vector2 (c % 3 * 144 - 144, 160 - c / 3 * 165));
					UIJuice juice = go.GetComponent<UIJuice> ();
					mJuices.Add (juice);
					juice.Init (sorts[i]);
				}
				c++;
			}
		}
		
		// While fewer juices are sorted than fruits exist, one extra cell is initialised without a
		// juice.
		if (sorts.Length < Data.FruitList.Count) {
			if (c < mJuices.Count) {
				mJuices [c].Init ();
			} else {
				var go = NGUITools.AddChild (roller, ResCenter.LoadPrefab ("UI/Juice"));
				go.transform.SetLocalPos (new Vector2 (c % 3 * 144 - 144, 160 - c / 3 * 165));
				UIJuice juice = go.GetComponent<UIJuice> ();
				mJuices.Add (juice);
				juice.Init ();
			}
			c++;
		}
		// Seven cells give 2. Zero cells give 0, because integer division truncates -1/3 toward
		// zero.
		mLine = (c-1) / 3;
		// Walks backward so RemoveAt does not shift entries still to be visited.
		for (int i = mJuices.Count - 1; i >= c; i--) {
			var juice = mJuices[i];
			mJuices.RemoveAt(i);
			Tools.DestroyGO(juice.gameObject, 0f);
		}
	}

	void DragRoller(GameObject go, Vector2 delta)
	{
		// A single row of cells never scrolls.
		if (mLine <= 0) {
			return;
		}
		roller.transform.SetLocalPosY (roller.transform.localPosition.y + Phone.ScaleVector2 (delta).y);
	}

	void DragRollerEnd(GameObject go)
	{
		if (mLine <= 0) {
			return;
		}
		// Clamps the resting position to 0 through 165 per extra row; mLine 2 allows up to 330.
		if (roller.transform.localPosition.y < 0) {
			roller.transform.DOLocalMoveY (0, 0.2f);
		} else if (roller.transform.localPosition.y > 165 * mLine) {
			roller.transform.DOLocalMoveY (165 * mLine, 0.2f);
		}
	}
}
