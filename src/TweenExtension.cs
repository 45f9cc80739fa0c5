using DG.Tweening;
using UnityEngine;

/// <summary>
/// Tweens that first jump to a start value, and NGUI widget alpha/colour tweens.
/// </summary>
public static class TweenExtension
{
	public static Tweener DOLocalMoveXNew(this Transform trans, float from, float to, float duration)
	{
		trans.SetLocalPosX(from);
		return trans.DOLocalMoveX(to, duration);
	}

	public static Tweener DOLocalMoveYNew(this Transform trans, float from, float to, float duration)
	{
		trans.SetLocalPosY(from);
		return trans.DOLocalMoveY(to, duration);
	}

	public static Tweener DOLocalMoveNew(this Transform trans, Vector3 from, Vector3 to, float duration)
	{
		trans.localPosition = from;
		return trans.DOLocalMove(to, duration);
	}

	public static Tweener DOMoveNew(this Transform trans, Vector3 from, Vector3 to, float duration)
	{
		trans.position = from;
		return trans.DOMove(to, duration);
	}

	public static Tweener DOAlpha(this UIWidget widget, float to, float duration)
	{
		return DOTween.To(() => widget.alpha, x => widget.alpha = x, to, duration);
	}

	public static Tweener DOAlpha(this UIWidget widget, float from, float to, float duration)
	{
		widget.alpha = from;
		return widget.DOAlpha(to, duration);
	}

	/// <summary>
	/// Sets the from colour at once, then lerps to the other colour.
	/// </summary>
	public static Tweener DOColor(this UIWidget widget, Color from, Color to, float duration)
	{
		widget.color = from;
		float t = 0f;
		return DOTween.To(() => t, x =>
		{
			t = x;
			widget.color = Color.Lerp(from, to, x);
		}, 1f, duration);
	}
}

