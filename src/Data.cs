/*
 * Holds the game's static tables, each loaded once by Init through DataReader from a named source
 * and exposed as lists with private setters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//声明为可序列化类
[Serializable]
public class Data
{
    public static System.Collections.Generic.List<Level> LevelList { get; private set; }
    public static System.Collections.Generic.List<Fruit> FruitList { get; private set; }
    public static System.Collections.Generic.List<LevelSet> LevelSetList { get; private set; }
    public static System.Collections.Generic.List<Juice> JuiceList { get; private set; }
    public static System.Collections.Generic.List<Bonus> BonusList { get; private set; }

    public static bool initFlag = false;

    public static void Init()
    {
        // Later calls return early, so the tables load once, and before the first call every list
        // is null.
        if(initFlag)
            return;

        LevelList = DataReader.LoadImportData<Level>("Level");
        FruitList = DataReader.LoadImportData<Fruit>("Fruit");
        LevelSetList = DataReader.LoadImportData<LevelSet>("LevelSet");
        JuiceList = DataReader.LoadImportData<Juice>("Juice");
        BonusList = DataReader.LoadImportData<Bonus>("Bonus");
        // The flag is set only after all five loads, so an exception in any load leaves it false
        // and the next call loads again.
        initFlag = true;
    }
}
