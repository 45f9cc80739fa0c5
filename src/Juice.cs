/*
 * A table row pairing a milestone value with a juice amount.
 */
using System;

[Serializable]
public class Juice
{
    public int milestone;
    public int amount;
}
