using System;

/// <summary>
/// One row of the Bonus table, read through Data.BonusList. The four counts are the juice totals
/// at which the bonus round shows its ratings.
/// </summary>
[Serializable]
public class Bonus
{
    public int id;
    public int good;
    public int great;
    public int excellect;
    public int perfect;
}
