/*
 * Message names as string constants. Each value is its constant's name written in PascalCase, for
 * example CHANGE_CUR_JUICE gives ChangeCurJuice, and no two values are equal.
 */
using UnityEngine;

public class MsgKey
{
	public const string NEXT_LEVEL = "NextLevel";
	public const string RESTART_LEVEL = "RestartLevel";
	public const string CHANGE_STEP = "ChangeStep";
	public const string REFRESH_LEVEL = "RefreshLevel";
	public const string CHANGE_FRUIT = "ChangeFruit";
	public const string CHANGE_CUR_JUICE = "ChangeCurJuice";
	public const string PLAYER_DEAD = "PlayerDead";
    public const string PLAY_INTERVAL = "PlayInterval";
	public const string BARREL_DOWN = "BarrelDown";
	public const string CART_MOVE = "CartMove";
	public const string ADD_JUICE = "AddJuice";
	public const string RESET_ENEMY = "ResetEnemy";
}
