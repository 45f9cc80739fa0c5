/*
 * Declares an empty Game class with no members.
 */
using UnityEngine;

public class Game
{
    
}
