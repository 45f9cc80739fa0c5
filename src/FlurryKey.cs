/*
 * String constants for Flurry analytics names, grouped by a capitalized value (Level, Single,
 * Progress, Others, Part, Ad) that is followed by lowercase entries. Nothing here sends events.
 * The values are only names, so every caller must use them exactly as written.
 */
using UnityEngine;

public class FlurryKey
{
	public const string LEVEL = "Level";
	
	/// <summary>
	/// Level entries come in _1 and _2 pairs for each event, and the suffix is part of the value,
	/// so each pair gives two separate names.
	/// </summary>
	public const string LEVEL_START_1 = "level_start_1";
	public const string LEVEL_START_2 = "level_start_2";
	/// <summary>
	/// Casing inside values is not uniform: firstPlay and adSuccess use camel case, while adready
	/// and adtap are all lowercase, so copy values exactly rather than rebuilding them.
	/// </summary>
	public const string LEVEL_FIRST_PLAY_1 = "level_firstPlay_1";
	public const string LEVEL_FIRST_PLAY_2 = "level_firstPlay_2";
	public const string LEVEL_WIN_1 = "level_win_1";
	public const string LEVEL_WIN_2 = "level_win_2";
	public const string LEVEL_FAIL_1 = "level_fail_1";
	public const string LEVEL_FAIL_2 = "level_fail_2";
	public const string LEVEL_AD_1 = "level_ad_1";
	public const string LEVEL_AD_2 = "level_ad_2";
	public const string LEVEL_AD_READY_1 = "level_adready_1";
	public const string LEVEL_AD_READY_2 = "level_adready_2";
	public const string LEVEL_AD_TAP_1 = "level_adtap_1";
	public const string LEVEL_AD_TAP_2 = "level_adtap_2";
	public const string LEVEL_AD_SUCCESS_1 = "level_adSuccess_1";
	public const string LEVEL_AD_SUCCESS_2 = "level_adSuccess_2";
	public const string LEVEL_BUTTON_1 = "level_button_1";
	public const string LEVEL_BUTTON_2 = "level_button_2";

	/// <summary>
	/// Unlike the other capitalized values, SINGLE has no lowercase entries grouped under it.
	/// </summary>
	public const string SINGLE = "Single";
	
	public const string PROGRESS = "Progress";
	public const string PROGRESS_LEVEL_1 = "progress_level_1";
	public const string PROGRESS_LEVEL_2 = "progress_level_2";
	public const string PROGRESS_MILESTONE = "progress_milestone";
	public const string PROGRESS_FRUIT = "progress_fruit";
	public const string PROGRESS_JUICE = "progress_juice";
	
	public const string OTHERS = "Others";
	public const string BUTTONS = "buttons";
	public const string CREDIT = "credit";
	public const string SETTING = "setting";
	public const string SKIN = "skin";
	public const string FOOTMARK = "footmark";
	public const string COLLECTABLES = "collectables";
	public const string APPEAR = "appear";
	public const string GET = "get";
	
	public const string PART = "Part";
	public const string START_A = "start_a";
	public const string START_B = "start_b";
	public const string START_C = "start_c";
	public const string WIN_A = "win_a";
	public const string WIN_B = "win_b";
	public const string WIN_C = "win_c";
	public const string LOSE_A = "lose_a";
	public const string LOSE_B = "lose_b";
	public const string LOSE_C = "lose_c";
	
	public const string AD = "Ad";
	public const string AD_VIDEO = "ad_video";
	/// <summary>
	/// ADAD's value differs from AD's value only by case, so the two collide under any
	/// case-insensitive comparison.
	/// </summary>
	public const string ADAD = "ad";
	public const string ADREADY = "adready";
	public const string ADTAP = "adtap";
	public const string ADSUCCESS = "adsuccess";
	
	public const string AD_SKIP = "ad_skip";
	/// <summary>
	/// The digit follows success directly with no underscore, unlike the _1 and _2 level names.
	/// </summary>
	public const string AD_SKIP_SUCCESS1 = "ad_skip_success1";
	public const string AD_SKIP_SUCCESS2 = "ad_skip_success2";
	
	/// <summary>
	/// Entries from here down sit under the Ad group only by position, since BONUS and FRUIT do not
	/// carry an ad prefix.
	/// </summary>
	public const string AD_FRUIT = "ad_fruit";
	public const string AD_FRUIT_UNLOCK = "ad_fruit_unlock";
	public const string AD_PAGE = "ad_page";
	public const string BONUS = "bonus";
	public const string FRUIT = "fruit";
	public const string FRUIT_FIRST_USE = "fruit_firstUse";
	public const string FRUIT_USE = "fruit_use";
}
