/*
 * A table row giving a level id and a camera position built from x, y and z.
 */
using System;
using UnityEngine;

//声明为可序列化类
[Serializable]
public class Level
{
    public int id;
    public float x;
    public float y;
    public float z;

    /// <summary>
    /// 取相机位置
    /// </summary>
    public Vector3 cameraPos{
        get { return new Vector3(x, y, z);}
    }
}
