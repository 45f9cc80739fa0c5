using UnityEngine;

/// <summary>
/// Screen helpers. The UI is laid out for 480 x 800 and scaled to the screen height, so one UI unit
/// is Screen.height / 800 pixels.
/// </summary>
public static class Phone
{
	private const float UI_HEIGHT = 800f;
	private const float BASE_DPI = 160f;

	private static bool mHasInit;
	private static float mWidth;
	private static float mHeight;
	private static float mDpi;

	/// <summary>
	/// Reads the screen size and dpi; a dpi of 0 (unknown) counts as 160.
	/// </summary>
	public static void Init()
	{
		mWidth = Screen.width;
		mHeight = Screen.height;
		mDpi = Screen.dpi > 0 ? Screen.dpi : BASE_DPI;
		mHasInit = true;
	}

	private static float Scale
	{
		get
		{
			if (!mHasInit)
				Init();
			return mHeight > 0 ? UI_HEIGHT / mHeight : 1f;
		}
	}

	public static bool IsLandScape
	{
		get
		{
			if (!mHasInit)
				Init();
			return mWidth > mHeight;
		}
	}

	public static float ScaledWidth
	{
		get
		{
			float scale = Scale;
			return mWidth * scale;
		}
	}

	public static float ScaledHeight
	{
		get
		{
			float scale = Scale;
			return mHeight * scale;
		}
	}

	/// <summary>
	/// Screen pixels to UI units.
	/// </summary>
	public static Vector2 ScaleVector2(Vector2 v)
	{
		return v * Scale;
	}

	/// <summary>
	/// Screen pixels to 160-dpi pixels, so a drag covers the same distance on any screen.
	/// </summary>
	public static Vector2 ScaleVector2ByDpi(Vector2 v)
	{
		if (!mHasInit)
			Init();
		return v * (BASE_DPI / mDpi);
	}
}
