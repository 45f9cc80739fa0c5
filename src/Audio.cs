/*
 * String constants that name sound clips, grouped loosely by menu, cupboard, rolling objects,
 * impacts, level results, pop-ups and bumper. The values are bare names with no folder or
 * extension.
 */
using UnityEngine;

public class Audio
{
	public const string MENU = "music--bgm";
	public const string BUTTON = "button";
	
	/// <summary>
	/// The UP pair uses trap clip names and the DOWN pair uses door clip names, so a constant's
	/// name and its value do not match word for word.
	/// </summary>
	public const string CUPBOARD_UP_OPEN = "cupboard_trap_on";
	public const string CUPBOARD_UP_OFF = "cupboard_trap_off";
	public const string CUPBOARD_DOWN_OPEN = "cupboard_door_on";
	public const string CUPBOARD_DOWN_OFF = "cupboard_door_off";

	public const string FRUIT_ROLL = "fruit_roll";
	public const string HARD_FRUIT_ROLL = "hard_fruit_roll";
	public const string VEGETABLE_ROLL = "vegetable_roll";
	public const string PLATE = "shredding_plate";
	public const string FAN = "fan";
	public const string CART = "dinning_cart";
	public const string BREAD = "bread_up";
	public const string HIT_GROUND = "hit_ground";
	public const string HIT_GLASS = "hit_glass";
	public const string HIT_TUBE = "hit_tube";
	public const string GLASS_FALL = "glass_fall";
	public const string REFRESH = "refresh";
	public const string CANNON_SUCK = "cannon_suck";
	public const string CANNON_LAUNCH = "cannon_launch";
	public const string SQUASH = "squash";

    /// <summary>
    /// Level-result clips come as one success and one failure name.
    /// </summary>
    public const string WIN = "win";
    public const string FAIL = "fail";

    public const string POP_UP = "pop_up";
    public const string UNLOCK = "unlock";

    public const string BUMPER = "bumper";
}
