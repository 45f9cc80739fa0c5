using UnityEngine;

/// <summary>
/// Transform setters that return the transform so calls can be chained.
/// </summary>
public static class TransformExtension
{
	public static Transform SetPos(this Transform trans, Vector3 pos)
	{
		trans.position = pos;
		return trans;
	}

	public static Transform SetPosY(this Transform trans, float y)
	{
		Vector3 pos = trans.position;
		pos.y = y;
		trans.position = pos;
		return trans;
	}

	/// <summary>
	/// Adds dy to the world y.
	/// </summary>
	public static Transform MoveY(this Transform trans, float dy)
	{
		trans.position += new Vector3(0f, dy, 0f);
		return trans;
	}

	public static Transform SetLocalPos(this Transform trans, Vector3 pos)
	{
		trans.localPosition = pos;
		return trans;
	}

	public static Transform SetLocalPosX(this Transform trans, float x)
	{
		Vector3 pos = trans.localPosition;
		pos.x = x;
		trans.localPosition = pos;
		return trans;
	}

	public static Transform SetLocalPosY(this Transform trans, float y)
	{
		Vector3 pos = trans.localPosition;
		pos.y = y;
		trans.localPosition = pos;
		return trans;
	}

	public static Transform SetEulerAngles(this Transform trans, Vector3 angles)
	{
		trans.eulerAngles = angles;
		return trans;
	}

	public static Transform SetLocalEulerAngles(this Transform trans, Vector3 angles)
	{
		trans.localEulerAngles = angles;
		return trans;
	}

	public static Transform ResetPos(this Transform trans)
	{
		trans.position = Vector3.zero;
		return trans;
	}

	public static Transform ResetLocalPos(this Transform trans)
	{
		trans.localPosition = Vector3.zero;
		return trans;
	}

	public static Transform ResetEulerAngles(this Transform trans)
	{
		trans.eulerAngles = Vector3.zero;
		return trans;
	}

	/// <summary>
	/// Parents the transform and zeroes its local position and rotation, local scale one.
	/// </summary>
	public static Transform SetParentAndReset(this Transform trans, Transform parent)
	{
		trans.parent = parent;
		trans.localPosition = Vector3.zero;
		trans.localEulerAngles = Vector3.zero;
		trans.localScale = Vector3.one;
		return trans;
	}

	public static Transform SetScale(this Transform trans, Vector3 scale)
	{
		trans.localScale = scale;
		return trans;
	}

	public static Transform SetScale(this Transform trans, float scale)
	{
		trans.localScale = new Vector3(scale, scale, scale);
		return trans;
	}

	/// <summary>
	/// Puts the transform on its parent's local y axis: localPosition = (0, y, 0).
	/// </summary>
	public static Transform SetToLocalAxisY(this Transform trans, float y)
	{
		trans.localPosition = new Vector3(0f, y, 0f);
		return trans;
	}
}
