/*
 * A fruit table row storing four RGB triples as integer channels. Tools.NewColor turns them into
 * colors with alpha 255, and a UI name is built from the row name.
 */
using System;
using UnityEngine;

//声明为可序列化类
[Serializable]
public class Fruit
{
    public int id;
    public string name;
    public int paint_r;
    public int paint_g;
    public int paint_b;
    public int trail_r;
    public int trail_g;
    public int trail_b;
    public int ui_r;
    public int ui_g;
    public int ui_b;
    public int effect_r;
    public int effect_g;
    public int effect_b;

    public Color paintColor{
        get { return Tools.NewColor(paint_r, paint_g, paint_b, 255);}
    }

    public Color trailColor{
        get { return Tools.NewColor(trail_r, trail_g, trail_b, 255);}
    }

    public Color uiColor{
        get { return Tools.NewColor(ui_r, ui_g, ui_b, 255);}
    }

    public Color effectColor{
        get { return Tools.NewColor(effect_r, effect_g, effect_b, 255);}
    }

    public string uiName{
        // For example, a name of apple gives ui_apple.
        get { return "ui_" + name;}
    }
}
