/*
 * A stage table row of up to four levels with per-level rotations, a type and an award. Init
 * builds levelCount and the levels and rotates arrays on first access and caches them, so later
 * field changes are not reflected and callers share the same arrays.
 */
using System;
using UnityEngine;

//声明为可序列化类
[Serializable]
public class LevelSet
{
    public int id;
    public int level_01;
    public int level_02;
    public int level_03;
    public int level_04;
    public int type;
    public int award;
    public int rotate_01;
    public int rotate_02;
    public int rotate_03;
    public int rotate_04;

    private bool mHasInit;
    /// <summary>
    /// Defaults to 1, so a row with no positive level_02 to level_04 yields a single level holding
    /// level_01.
    /// </summary>
    private int mLevelCount = 1;
    private int[] mLevels;
    private int[] mRotates;
    
    public int levelCount{//stage关卡包括几张图
        get { 
            Init();
            return mLevelCount;
        }
    }

    public int[] levels{
        get { 
            Init();
            return mLevels;
        }
    }

    public int[] rotates{
        get { 
            Init();
            return mRotates;
        }
    }

    private void Init()
    {
        if(!mHasInit){
            // The count comes from the highest positive slot, not from contiguous ones. With
            // level_02 = 0 and level_03 = 5 the count is 3, and slot 1 takes the zero.
            if(level_04 > 0)
                mLevelCount = 4;
            else if(level_03 > 0)
                mLevelCount = 3;
            else if(level_02 > 0)
                mLevelCount = 2;

            mLevels = new int[mLevelCount];
            mLevels[0] = level_01;
            if(level_04 > 0){
                mLevels[1] = level_02;
                mLevels[2] = level_03;
                mLevels[3] = level_04;
            }else if(level_03 > 0){
                mLevels[1] = level_02;
                mLevels[2] = level_03;
            }else if(level_02 > 0){
                mLevels[1] = level_02;
            }

            mRotates = new int[mLevelCount];
            mRotates[0] = rotate_01;
            // Rotations after the first are copied only when the last slot's rotation is nonzero.
            // With three levels and rotate_03 = 0, slots 1 and 2 stay 0 even if rotate_02 is set.
            if(rotate_04 != 0 && mLevelCount == 4){
                mRotates[1] = rotate_02;
                mRotates[2] = rotate_03;
                mRotates[3] = rotate_04;
            }else if(rotate_03 != 0 && mLevelCount == 3){
                mRotates[1] = rotate_02;
                mRotates[2] = rotate_03;
            }else if(rotate_02 != 0 && mLevelCount == 2){
                mRotates[1] = rotate_02;
            }

            mHasInit = true;
        }
    }
    
    public override string ToString()
    {
        // Writes an asterisk followed by every field, comma-separated, in declaration order.
        return string.Format("*,{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}", id, level_01, level_02, level_03, level_04, type, award, rotate_01, rotate_02, rotate_03, rotate_04);
    }
}
