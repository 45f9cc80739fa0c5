/*
 * Key names for stored settings and progress values. Each value is its constant's name in
 * PascalCase, and no two values are equal. FRUIT and JUICE share their values with other constant
 * classes.
 */
using UnityEngine;

public class PrefsKey
{
	public const string SOUND = "Sound";
	public const string MUSIC = "Music";
	public const string FRUIT = "Fruit";
	public const string JUICE = "Juice";
	public const string HAS_RATED = "HasRated";
	public const string RATE_SHOWED = "RateShowed";
	public const string CURRENT_LEVEL = "CurrentLevel";
	public const string FRUIT_UNLOCK = "FruitUnlock";
	/// <summary>
	/// LAST_LOGIN and LAST_LOGIN_SECOND are separate keys with separate values.
	/// </summary>
	public const string LAST_LOGIN = "LastLogin";
	public const string DAY = "Day";
	public const string CURRENT_JUICE = "CurrentJuice";
	public const string LAST_AWARD = "LastAward";
	public const string NEXT_AWARD = "NextAward";
	public const string REMAIN_JUICE = "RemainJuice";
	public const string CUR_UNLOCK = "CurUnlock";
	public const string FIRST_OPEN = "FirstOpen";
	public const string FREE_CONTINUE = "FreeContinue";
	public const string MAX_DAY = "MaxDay";
	public const string VIBRATE = "Vibrate";
	public const string LAST_LOGIN_SECOND = "LastLoginSecond";
	public const string SINGLE_COUNT = "SingleCount";
	public const string DOUBLE_COUNT = "DoubleCount";
	public const string DEAD_COUNT = "DeadCount";
	public const string LAST_FRUIT = "LastFruit";
	public const string CUR_LIMIT_FRUIT = "CurLimitFruit";
	/// <summary>
	/// This is the only value here that ends in an underscore, so a key built by appending to it
	/// keeps that separator.
	/// </summary>
	public const string LIMIT_FRUIT_TIME = "LimitFruitTime_";
}
