/*
 * Places level objects under this stage's transform in three modes: special and demo walk the
 * levels array by mCurLevel, while normal mode instantiates every step of the current level set
 * and moves through them by mCurStep. In normal mode NextLevels creates all steps at once, with
 * waiting steps parked at multiples of mParkOffset; LoadNextStep brings the next one under mTrans,
 * and StartNextStep, called after it, parks the one before. UpdateShadow must run after mCurStep
 * changes, since it reads curLevelID for the new step.
 */
using UnityEngine;
using DG.Tweening;

public class Stage : BaseMonoBehaviour
{
  public GameObject[] levels;
  public bool isSpecial;

  private int mCurLevel;
  public bool isDemo = true;

  /// <summary>
  /// Set only in special mode; LoadNextStep passes true to Init only for the level at or past this
  /// last index.
  /// </summary>
  private int mMax;

  private LevelCtrl mCurLevelCtrl;

  private GameObject[] mLevels;
  private LevelSet mCurLevelSet;
  private int mCurStep;

  public int curLevel { get { return mCurLevel; } }

  public GameObject currentLevel
  {
    get
    {
      return mLevels[mCurStep];
    }
  }

  public void InitLevels()
  {
    if (isSpecial)
    {
      mMax = levels.Length - 1;
      // mCurLevel is not reset here, so the entry shown is whatever the index holds, entry 0 on a
      // fresh component.
      levels[mCurLevel].SetActive(true);
      levels[mCurLevel].transform.SetParentAndReset(mTrans).SetLocalEulerAngles(mDefaultAngle);
      mCurLevelCtrl = levels[mCurLevel].GetComponent<LevelCtrl>();
      mCurLevelCtrl.Init(false);
      mCurLevelCtrl.InitAward();
    }
    else if (isDemo)
    {
      levels[mCurLevel].SetActive(true);
      levels[mCurLevel].transform.SetParentAndReset(mTrans).SetLocalEulerAngles(mDefaultAngle);
      mCurLevelCtrl = levels[mCurLevel].GetComponent<LevelCtrl>();
      mCurLevelCtrl.Init(true);
    }
    else
    {
      NextLevels();
    }
  }

  public Vector3 GetStartPos()
  {
    return mCurLevelCtrl.start.position;
  }

  public void NextLevel()
  {
    if (isSpecial)
    {
      // The page-turn animation paused time; the scene it would have resumed is unloaded.
      Time.timeScale = 1;
      Application.LoadLevel(0);
    }
    else if (isDemo)
    {
      levels[mCurLevel].transform.SetParent(null);
      levels[mCurLevel].SetActive(false);

      // After the last demo level, time is frozen instead of wrapping to the first, and frozen again
      // when the page-turn that called this hands time back.
      if (mCurLevel >= levels.Length - 1)
      {
        Time.timeScale = 0;
        SceneSingleton<UIManager>.Instance.uiAnim.onComplete += () => Time.timeScale = 0;
      }
      else
      {
        ++mCurLevel;
        levels[mCurLevel].SetActive(true);
        levels[mCurLevel].transform.SetParentAndReset(mTrans).SetLocalEulerAngles(mDefaultAngle);
        mCurLevelCtrl = levels[mCurLevel].GetComponent<LevelCtrl>();
        mCurLevelCtrl.Init(true);
      }
    }
    else
    {
      NextLevels();
    }
  }

  public Vector3 GetCamPos()
  {
    // Special and demo modes parse the text after the first underscore of the level's name, so
    // Level_12 gives 12; normal mode uses the set's first level id whatever the step.
    int id;
    if (isSpecial)
    {
      id = levels[mCurLevel].name.Split('_')[1].ParseInt();
    }
    else if (isDemo)
    {
      id = levels[mCurLevel].name.Split('_')[1].ParseInt();
    }
    else
    {
      id = mCurLevelSet.level_01;
    }
    return FindCamPos(id);
  }

  /// <summary>
  /// 查找关卡摄像机位置
  /// </summary>
  private Vector3 FindCamPos(int id)
  {
    // The first matching LevelList entry wins; no match, or a stored position with squared length
    // below 1, falls back to (0, 24, -20).
    Vector3 cameraPos = Vector3.zero;
    for (int i = 0, max = Data.LevelList.Count; i < max; i++)
    {
      if (Data.LevelList[i].id == id)
      {
        cameraPos = Data.LevelList[i].cameraPos;
        break;
      }
    }
    if (cameraPos.sqrMagnitude < 1)
    {
      return new Vector3(0, 24, -20);
    }
    else return cameraPos;
  }

  public void LoadNextStep()
  {
    if (isSpecial)
    {
      // The post-increment detaches the old level before the index moves on; it stays active until
      // StartNextStep deactivates entry mCurLevel - 1.
      levels[mCurLevel++].transform.SetParent(null);
      levels[mCurLevel].SetActive(true);
      levels[mCurLevel].transform.SetParentAndReset(mTrans).SetLocalEulerAngles(mDefaultAngle);
      mCurLevelCtrl = levels[mCurLevel].GetComponent<LevelCtrl>();
      mCurLevelCtrl.Init(mCurLevel >= mMax);
      mCurLevelCtrl.InitAward();
    }
    else if (isDemo)
    {
      levels[mCurLevel++].transform.SetParent(null);
      levels[mCurLevel].SetActive(true);
      levels[mCurLevel].transform.SetParentAndReset(mTrans).SetLocalEulerAngles(mDefaultAngle);
      mCurLevelCtrl = levels[mCurLevel].GetComponent<LevelCtrl>();
      mCurLevelCtrl.Init(true);
    }
    else
    {
      // The finished step is only detached, keeping its world position at the stage; StartNextStep
      // moves it away afterwards.
      mLevels[mCurStep].transform.SetParent(null);
      mCurStep++;
      UpdateShadow();

      mCurLevelCtrl = mLevels[mCurStep].GetComponent<LevelCtrl>();
      if (SceneSingleton<GameManager>.Instance.specialInterval)
      {
        // Passes true only on the set's last step; the following step, when one exists, gets its
        // skin chosen one step ahead.
        mCurLevelCtrl.SpecialInit(mCurStep >= mCurLevelSet.levelCount - 1);
        if (mLevels.Length > mCurStep + 1)
        {
          mLevels[mCurStep + 1].GetComponent<LevelCtrl>().ChangeSkin(SceneSingleton<PrefsManager>.Instance.GetRandomType(SceneSingleton<GameManager>.Instance.passInterval));
        }
      }
      else
      {
        mCurLevelCtrl.Init(mCurStep >= mCurLevelSet.levelCount - 1);
      }

      // Each step's yaw comes from rotates at the same index, e.g. rotates[1] = 90 turns step 1 to
      // (0, 90, 0).
      var angles = new Vector3(0, mCurLevelSet.rotates[mCurStep], 0);
      mCurLevelCtrl.InitInterver(angles);

      mLevels[mCurStep].transform.SetParent(mTrans);
      mLevels[mCurStep].transform.SetLocalPos(Vector3.zero).SetLocalEulerAngles(angles);
    }
  }

  public void StartNextStep()
  {
    if (isSpecial)
    {
      levels[mCurLevel - 1].SetActive(false);
    }
    else if (isDemo)
    {
      levels[mCurLevel - 1].SetActive(false);
    }
    else
    {
      if (mCurStep > 0)
      {
        // Parks the previous step in the slot the current step was instantiated at, e.g. (1024,
        // 1024, 1024) once step 1 starts.
        mLevels[mCurStep - 1].transform.SetPos(mParkOffset * mCurStep);
      }
      ShowThirdStepHint();
    }
  }

  private void ShowFirstStepHint()
  {
    if (mCurLevelSet.id == 35 || mCurLevelSet.id == 41)
    {
      SceneSingleton<UIManager>.Instance.uiMain.ShowCartHint();
    }
    else if (mCurLevelSet.id == 15 || mCurLevelSet.id == 20)
    {
      SceneSingleton<UIManager>.Instance.uiMain.ShowGlassHint();
    }
  }

  private void ShowThirdStepHint()
  {
    if (mCurStep == 2)
    {
      if (mCurLevelSet.id == 17)
      {
        SceneSingleton<UIManager>.Instance.uiMain.ShowGlassHintForce();
      }
      else if (mCurLevelSet.id == 48)
      {
        SceneSingleton<UIManager>.Instance.uiMain.ShowCartHintForce();
      }
    }
  }

  public void RestartLevel()
  {
    if (isSpecial)
    {
      levels[mCurLevel].transform.SetParentAndReset(mTrans).SetLocalEulerAngles(mDefaultAngle);
    }
    else if (isDemo)
    {
      levels[mCurLevel].transform.SetParentAndReset(mTrans).SetLocalEulerAngles(mDefaultAngle);
    }
    else
    {
      // Parks the current step at mParkOffset × mCurStep, e.g. 2048 on each axis when restarting
      // from step 2, before step 0 returns to the stage.
      mLevels[mCurStep].transform.SetPos(mCurStep * mParkOffset).SetParent(null);
      mCurStep = 0;
      UpdateShadow();

      mLevels[0].transform.SetParent(mTrans);
      mLevels[0].transform.SetLocalPos(Vector3.zero).SetLocalEulerAngles(mDefaultAngle);

      mCurLevelCtrl = mLevels[0].GetComponent<LevelCtrl>();
      if (SceneSingleton<GameManager>.Instance.specialInterval)
      {
        mCurLevelCtrl.SpecialInit(mCurLevelSet.levelCount == 1);
        if (mLevels.Length > 1)
        {
          mLevels[1].GetComponent<LevelCtrl>().ChangeSkin(SceneSingleton<PrefsManager>.Instance.GetRandomType(SceneSingleton<GameManager>.Instance.passInterval));
        }
      }
      else
      {
        mCurLevelCtrl.Init(mCurLevelSet.levelCount == 1);
      }

      ShowFirstStepHint();
    }
  }

  public void JudgeHint()
  {
    ShowThirdStepHint();
    if (mCurStep == 0)
    {
      if (mCurLevelSet.id == 35 || mCurLevelSet.id == 41)
      {
        SceneSingleton<UIManager>.Instance.uiMain.ShowCartHintForce();
      }
      else if (mCurLevelSet.id == 15 || mCurLevelSet.id == 20)
      {
        SceneSingleton<UIManager>.Instance.uiMain.ShowGlassHintForce();
      }
    }
  }

  private GameObject LoadNextLevel()
  {
    mCurLevel++;
    // From 61 the next number is 101 and from 161 it is 1, so numbers 62 to 100 and above 161 are
    // never loaded this way.
    if (mCurLevel > 61 && mCurLevel < 100)
    {
      mCurLevel = 101;
    }
    else if (mCurLevel > 161)
    {
      mCurLevel = 1;
    }
    GameObject prefab = Resources.Load<GameObject>("Game/Level/Level_" + mCurLevel.ToD2());

    // A number with no prefab under this path is skipped by recursing to the next number.
    if (prefab == null)
    {
      return LoadNextLevel();
    }
    else
    {
      return prefab;
    }
  }

  public int curStep { get { return mCurStep; } }

  public int curLevelID
  {
    get
    {
      if (mCurLevelSet == null)
      {
        mCurLevelSet = SceneSingleton<PrefsManager>.Instance.curLevelSet;
      }
      // Steps 0 to 2 read level_01 to level_03; every step from 3 up reads level_04.
      if (curStep == 0)
      {
        return mCurLevelSet.level_01;
      }
      else if (curStep == 1)
      {
        return mCurLevelSet.level_02;
      }
      else if(curStep == 2)
      {
        return mCurLevelSet.level_03;
      }
      else
      {
        return mCurLevelSet.level_04;
      }
    }
  }

  private Vector3 mDefaultAngle = -45 * Vector3.up;
  /// <summary>
  /// Waiting steps sit at multiples of this offset, e.g. step 2 at (2048, 2048, 2048).
  /// </summary>
  private Vector3 mParkOffset = 1024 * Vector3.one;

  private void NextLevels()
  {
    mCurLevelSet = SceneSingleton<PrefsManager>.Instance.curLevelSet;
    mCurStep = 0;
    UpdateShadow();

    Tools.DestroyGOs(mLevels, 0);

    int max = mCurLevelSet.levelCount;
    mLevels = new GameObject[max];
    for (int i = 0; i < max; i++)
    {
      // Each step is instantiated from the set's level number at that index; step 0 stays at the
      // origin until moved under the stage.
      mLevels[i] = Tools.InstantiateRes("Game/Level/Level_" + mCurLevelSet.levels[i].ToD2());
      if (i > 0)
      {
        mLevels[i].transform.SetPos(mParkOffset * i);
      }
    }

    mLevels[0].transform.SetParent(mTrans);
    mLevels[0].transform.SetLocalPos(Vector3.zero).SetLocalEulerAngles(mDefaultAngle);

    mCurLevelCtrl = mLevels[0].GetComponent<LevelCtrl>();
    if (SceneSingleton<GameManager>.Instance.specialInterval)
    {
      mCurLevelCtrl.SpecialInit(max == 1);
      // In specialInterval mode steps 0 and 1 get a skin from GetRandomType here; each later step
      // gets its skin from LoadNextStep one step ahead.
      mCurLevelCtrl.ChangeSkin(SceneSingleton<PrefsManager>.Instance.GetRandomType(SceneSingleton<GameManager>.Instance.passInterval));
      if (mLevels.Length > 1)
      {
        mLevels[1].GetComponent<LevelCtrl>().ChangeSkin(SceneSingleton<PrefsManager>.Instance.GetRandomType(SceneSingleton<GameManager>.Instance.passInterval));
      }
    }
    else
    {
      mCurLevelCtrl.Init(max == 1);
    }
    if (SceneSingleton<PrefsManager>.Instance.hasAward)
    {
      // award is a 1-based step number: award 2 first asks mLevels[1], and if its InitAward
      // returns false the other steps are tried in order until one returns true.
      if (!mLevels[mCurLevelSet.award - 1].GetComponent<LevelCtrl>().InitAward())
      {
        for (int i = 0; i < max; i++)
        {
          if (i != mCurLevelSet.award - 1)
          {
            if (mLevels[i].GetComponent<LevelCtrl>().InitAward())
            {
              break;
            }
          }
        }
      }
    }
    ShowFirstStepHint();
  }

  private void UpdateShadow()
  {
    // Only the last two decimal digits are checked, so 118 matches as 18 does; SetCastDst gets
    // true only for ids in this list.
    var id = curLevelID % 100;
    SceneSingleton<GameManager>.Instance.player.SetCastDst(id == 2 || id == 18 || id == 27 || id == 46 || id == 62 || id == 64 || id == 67);
  }

  public void ToDemoState()
  {
    // Drops the stage 28 units over 1.3 s and only then passes the level objects to
    // Tools.DestroyGOs.
    mTrans.DOMoveY(mTrans.position.y - 28, 1.3f).SetEase(Ease.InQuad).OnComplete(() =>
      {
        Tools.DestroyGOs(mLevels, 0);
      });
  }

  public Vector3 GetCurInterverPos()
  {
    // Reads mLevels, so it only applies in normal mode after NextLevels has run.
    return mLevels[mCurStep].GetComponent<LevelCtrl>().intervals[0].transform.position;
  }
}
