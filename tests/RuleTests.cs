// The rules the jobs rest on: unlocks, streaks, trials, death counts, the level table and its wrap, the tilt
// clamp and the step flow.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact checks one rule directly through the data or the managers. Restart gives a fresh
/// engine and save, and sets prefs before the boot reads them.
/// </summary>
public class RuleTests : GameTest
{
    static void Restart(Action prefs)
    {
        Host.Reset();
        Host.ResetPrefs();
        prefs();
        Boot();
    }

    [Fact]
    public void LevelSet_CountsStepsByTheHighestFilledSlotAndCopiesRotationsOnlyWhenTheLastIsSet()
    {
        // level_03 is unset, so levels keeps a 0 in its slot while levelCount follows the highest
        // filled slot, 4. rotate_04 is set, so all four rotations are copied.
        var four = new LevelSet { level_01 = 1, level_02 = 2, level_04 = 4, rotate_01 = 5, rotate_02 = 6, rotate_03 = 7, rotate_04 = 8 };
        Assert.Equal(4, four.levelCount);
        Assert.Equal(new[] { 1, 2, 0, 4 }, four.levels);
        Assert.Equal(new[] { 5, 6, 7, 8 }, four.rotates);
        // With three levels and rotate_03 unset, the expected rotates keep only the first (5) and
        // drop rotate_02's 6.
        var three = new LevelSet { level_01 = 1, level_02 = 2, level_03 = 3, rotate_01 = 5, rotate_02 = 6 };
        Assert.Equal(new[] { 5, 0, 0 }, three.rotates);
        Assert.Equal(new[] { 9 }, new LevelSet { level_01 = 9 }.levels);
    }

    [Fact]
    public void Data_ReadsEveryStarredRowInFieldOrder()
    {
        Data.Init();
        // The starred rows of the CSV, trimmed, must equal each LevelSet's ToString in the same
        // order.
        var rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "CSV", "LevelSet.csv"))
            .Where(l => l.StartsWith("*")).Select(l => l.Trim()).ToList();
        Assert.Equal(rows, Data.LevelSetList.Select(s => s.ToString()));
        Assert.Equal(Enumerable.Range(0, 21), Data.FruitList.Select(f => f.id));
        Assert.True(Data.JuiceList.Count == 10 && Data.BonusList.Count == 10);
    }

    [Fact]
    public void CurLevelSet_CyclesFromRow110PastTheEndOfTheTable()
    {
        Data.Init();
        int count = Data.LevelSetList.Count;
        // A CurrentLevel equal to the row count is past the table and maps to row 110, and one
        // more maps to 111. 2*count - 110 lands on 110 again, consistent with rows cycling from
        // 110 with a period of count - 110.
        Restart(() => PlayerPrefs.SetInt("CurrentLevel", count));
        Assert.Same(Data.LevelSetList[110], Prefs.curLevelSet);
        Restart(() => PlayerPrefs.SetInt("CurrentLevel", count + 1));
        Assert.Same(Data.LevelSetList[111], Prefs.curLevelSet);
        UILevel winLevel = UI.win.GetComponent<UIWin>().uiLevel;
        // The win screen shows the row's id, not the stored level number.
        winLevel.InitWin();
        Assert.Equal("Lv." + Data.LevelSetList[110].id, winLevel.level.text);
        Restart(() => PlayerPrefs.SetInt("CurrentLevel", 2 * count - 110));
        Assert.Same(Data.LevelSetList[110], Prefs.curLevelSet);
    }

    [Fact]
    public void Milestones_UnlockTheirFruitsSkippingTheLoginFruits()
    {
        Boot();
        Prefs.AddJuice(Data.JuiceList[0].amount);
        Assert.True(Prefs.fruitUnlock[0] && Prefs.isFruitUnlock);
        Assert.Equal(1, Prefs.currentMile);
        // Milestones skip fruits 6, 7 and 8, the same ones kept out of trials below, so the
        // unlocked set becomes 0 to 5 and then 9.
        Prefs.AddJuice(Data.JuiceList[5].amount);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 9 }, Enumerable.Range(0, 21).Where(i => Prefs.fruitUnlock[i]));
        Assert.Equal(9, Prefs.curUnlock);
        Assert.Equal(6, Prefs.currentMile);
        Prefs.AddJuice((int)PrefsManager.MAX_JUICE);
        Assert.True(Prefs.fruitUnlock[14]);
    }

    [Fact]
    public void Streak_ResetsAfterAGapAndGivesAFreeContinueOnANewBestWithoutAFruit()
    {
        // A three-day gap resets the streak to 1, while a login on the same day keeps 5.
        Restart(() => { PlayerPrefs.SetInt("LastLogin", (int)Today - 3); PlayerPrefs.SetInt("Day", 5); });
        Assert.Equal(1, Prefs.day);
        Restart(() => { PlayerPrefs.SetInt("LastLogin", (int)Today); PlayerPrefs.SetInt("Day", 5); });
        Assert.Equal(5, Prefs.day);
        // Yesterday's login with Day 4 equal to MaxDay 4 makes a new best of 5. With fruits 6 and
        // 7 already owned no seven-day fruit is given (-1), and a free continue is granted
        // instead.
        Restart(() =>
        {
            PlayerPrefs.SetInt("LastLogin", (int)Today - 1);
            PlayerPrefs.SetInt("Day", 4);
            PlayerPrefs.SetInt("MaxDay", 4);
            Tools.SetBoolArr("FruitUnlock", Enumerable.Range(0, 21).Select(i => i == 1 || i == 6 || i == 7).ToArray());
        });
        Assert.Equal(5, Prefs.day);
        Assert.Equal(-1, Prefs.sevenDayUnlock);
        Assert.Equal(1, Prefs.freeContinue);
        // Going from day 2 to 3 stays below MaxDay 7, so no free continue is given.
        Restart(() => { PlayerPrefs.SetInt("LastLogin", (int)Today - 1); PlayerPrefs.SetInt("Day", 2); PlayerPrefs.SetInt("MaxDay", 7); });
        Assert.Equal(0, Prefs.freeContinue);
    }

    [Fact]
    public void DeadCount_UnlocksAtItsPointsOnceAndFillsTowardTheNext()
    {
        Restart(() => PlayerPrefs.SetInt("DeadCount", 9));
        // 9 + 1 reaches an unlock point and fruit 15 unlocks. deadUnlock reads 15 and then -1, so
        // reading it clears the value.
        Prefs.AddDeadCount();
        Assert.True(Prefs.fruitUnlock[15] && Prefs.atPoint);
        Assert.Equal(15, Prefs.deadUnlock);
        Assert.Equal(-1, Prefs.deadUnlock);
        Restart(() => PlayerPrefs.SetInt("DeadCount", 30));
        Assert.Equal(0.25f, Prefs.deadUnlockFill, 3);
        Assert.Equal(0.2f, Prefs.preUnlockFill, 3);
        Assert.False(Prefs.isDeadUnlcokAvailable);
    }

    [Fact]
    public void Trial_OffersOnlyLockedNonLoginFruitsAndEndsAfterADay()
    {
        Boot();
        for (int i = 0; i < 30; i++)
        {
            // Each of thirty random offers must be a locked fruit other than 6, 7 or 8.
            int offer = Prefs.GetLimitFruit();
            Assert.True(offer >= 0 && !Prefs.fruitUnlock[offer] && offer != 6 && offer != 7 && offer != 8);
        }
        Prefs.ActiveLimitFruit();
        // A trial that has just started has between 86390 and 86400 seconds left, one day minus
        // the time the calls take.
        Assert.InRange(Prefs.GetLimitTimeLeft(Prefs.curLimitFruit[0]), 86390, 86400);
        Prefs.UnlockAll();
        Assert.Equal(-1, Prefs.GetLimitFruit());

        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Restart(() =>
        {
            Tools.SetList("CurLimitFruit", new System.Collections.Generic.List<int> { 3, 4 });
            // These trials began 23 and 25 hours ago. Only fruit 3's is under a day old, so fruit
            // 4's is dropped, and because 4 was equipped it gives way to LastFruit 3.
            PlayerPrefs.SetInt("LimitFruitTime_3", (int)(now - 23 * 3600));
            PlayerPrefs.SetInt("LimitFruitTime_4", (int)(now - 25 * 3600));
            PlayerPrefs.SetInt("Fruit", 4);
            PlayerPrefs.SetInt("LastFruit", 3);
        });
        Assert.Equal(new[] { 3 }, Prefs.curLimitFruit);
        Assert.Equal(3, Prefs.fruit);
    }

    [Fact]
    public void Tilt_IsClampedAt45DegreesAndRevertLevelsTheStage()
    {
        Boot();
        Do("wait 2");
        for (int i = 0; i < 4; i++)
        {
            // Four 30-unit pushes in one direction end clamped at 45 degrees; half a second after
            // RevertStage the stage is level again.
            Game.RotateStage(new Vector2(30, 0));
        }
        Assert.Equal(45f, Vector3.Angle(Game.stage.up, Vector3.up), 1);
        Game.RevertStage();
        Host.Run(0.5f);
        Assert.Equal(0f, Vector3.Angle(Game.stage.up, Vector3.up), 1);
    }

    [Fact]
    public void Stage_MovesToTheNextStepTurnedByItsRotationAndRestartsFromTheFirst()
    {
        Restart(() => PlayerPrefs.SetInt("CurrentLevel", 7));
        var stage = Game.stage.GetComponent<Stage>();
        var first = stage.currentLevel.GetComponent<LevelCtrl>();
        Assert.True(first.intervals[0].gameObject.activeInHierarchy && !first.end.activeInHierarchy);
        // The next step is parented to the stage, turned 45 degrees about y, and shows its end
        // instead of its first interval. RestartLevel returns to step 0 and the same first object.
        stage.LoadNextStep();
        var second = stage.currentLevel.GetComponent<LevelCtrl>();
        Assert.Equal(1, stage.curStep);
        Assert.Same(Game.stage, second.transform.parent);
        Assert.Equal(45f, second.transform.localEulerAngles.y, 1);
        Assert.True(second.end.activeInHierarchy && !second.intervals[0].gameObject.activeInHierarchy);
        stage.RestartLevel();
        Assert.Equal(0, stage.curStep);
        Assert.Same(first.gameObject, stage.currentLevel);
    }

    [Fact]
    public void WinScreen_NamesTheNextMilestonesFruitSkippingTheLoginFruits()
    {
        // With fruits 0 to 5 and 9 owned, milestone 2 names fruit 3, and milestone 6 names fruit
        // 10, skipping 6 to 8 and the owned 9.
        foreach (var (total, mile, fruit) in new[] { (1000, 2, 3), (6500, 6, 10) })
        {
            Restart(() =>
            {
                Tools.SetArr("Juice", new[] { 0, total });
                PlayerPrefs.SetInt("CurrentJuice", mile);
                Tools.SetBoolArr("FruitUnlock", Enumerable.Range(0, 21).Select(i => i < 6 || i == 9).ToArray());
            });
            Do("wait 1", "drag 100 0", "wait 5");
            var screen = Show();
            Assert.Contains("label UIWin/nextNum: " + Data.JuiceList[mile].amount + " ml", screen);
            Assert.Contains("sprite UIWin/next/nextFruit: " + Data.FruitList[fruit].uiName, screen);
        }
    }
}
