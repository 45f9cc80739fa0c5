/*
 * Object tag names that can be passed to IsTagOf, which compares them case-sensitively.
 */
using UnityEngine;

public class Tag
{
	public const string PLAYER = "Player";
	public const string STAGE = "Stage";
	public const string END = "End";
	public const string ENEMY = "Enemy";
    public const string INTERVAL = "Interval";
	public const string GLASS = "Glass";
}
