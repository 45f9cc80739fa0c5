using UnityEngine;

/// <summary>
/// NGUI widget setters that return the widget so calls can be chained.
/// </summary>
public static class WidgetExtension
{
	public static UILabel SetText(this UILabel label, string text)
	{
		label.text = text;
		return label;
	}

	public static UILabel SetText(this UILabel label, int value)
	{
		label.text = value.ToString();
		return label;
	}

	public static T SetColor<T>(this T widget, Color color) where T : UIWidget
	{
		widget.color = color;
		return widget;
	}

	public static T SetAlpha<T>(this T widget, float alpha) where T : UIWidget
	{
		widget.alpha = alpha;
		return widget;
	}

	public static UISprite ChangeSprite(this UISprite sprite, string spriteName)
	{
		sprite.spriteName = spriteName;
		return sprite;
	}

	public static UISprite SetSprite(this UISprite sprite, string spriteName)
	{
		return sprite.ChangeSprite(spriteName);
	}

	/// <summary>
	/// Shows a count of seconds as hh:mm:ss; negative counts show 00:00:00.
	/// </summary>
	public static UILabel SetHour(this UILabel label, int seconds)
	{
		if (seconds < 0)
			seconds = 0;
		label.text = string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
		return label;
	}
}
