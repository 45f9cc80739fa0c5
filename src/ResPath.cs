/*
 * Folder prefixes for resource paths. Each value ends in a slash, so a name appends directly:
 * UI_PANEL plus "Pause" gives "UI/Panel/Pause".
 */
using UnityEngine;

public class ResPath
{
	public const string AUDIO = "Audio/";
	public const string CSV = "CSV/";

	public const string UI = "UI/";
	/// <summary>
	/// Nested folders repeat their parent's prefix in full instead of building on the UI constant.
	/// </summary>
	public const string UI_DIALOG = "UI/Dialog/";
	public const string UI_PANEL = "UI/Panel/";
	public const string UI_WIDGET = "UI/Widget/";
	public const string UI_EFFECT = "UI/Effect/";
	
	public const string GAME = "Game/";
	public const string CHARACTER = "Game/Character/";
	public const string PREFAB = "Game/Prefab/";
	public const string LEVEL = "Game/Level/";
	public const string EFFECT = "Game/Effect/";
	public const string DEMO = "Game/Demo/";
	public const string OTHER = "Game/Other/";
}
