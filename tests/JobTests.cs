// One test a job (shared/DESIGN.md §8), through the scene the start builds.
using System.Linq;
using Es.InkPainter;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact stores progress through PlayerPrefs or Tools before Boot, plays through the start's
/// text commands, then checks the printed screen dump and the managers.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void StartLoadsProgressAndDropsTheBall()
    {
        // CurrentLevel is stored from zero, so a stored 2 is expected on screen as Lv.3; the same
        // offset makes a stored 1 show as Lv.2 in the juicer test below.
        PlayerPrefs.SetInt("CurrentLevel", 2);
        // Juice holds per-fruit amounts, so the total asserted below is 0 + 150 = 150. The HUD
        // label still reads 100ml, so it is expected to show the ball's own juice, not the saved
        // total.
        Tools.SetArr("Juice", new[] { 0, 150 });
        Boot();
        Do("wait 2");
        var screen = Show();
        Assert.Contains("screens: UIMain", screen);
        Assert.Contains("label UIMain/uiLevel/level: Lv.3", screen);
        Assert.Contains("label UIMain/juice: 100ml", screen);
        Assert.Equal(150, Prefs.totalJuice);
        Assert.Equal(PlayerState.Move, Game.player.state);
        Assert.True(Game.player.transform.position.y < 1f, screen);
    }

    [Fact]
    public void DragTiltsTheStageRollsTheBallAndRevertLevelsIt()
    {
        Boot();
        Do("wait 1");
        // The floor is the level's InkCanvas tagged Stage, and it is expected to carry paint in
        // the equipped fruit's colour before any drag.
        var floor = Game.curLevel.GetComponentsInChildren<InkCanvas>().First(c => c.CompareTag("Stage"));
        Assert.True(floor.PaintedShare > 0f);
        Assert.Contains(Prefs.curFruit.paintColor, floor.Pixels);
        Do("drag 100 0", "wait 1");
        var screen = Show();
        // A 100-pixel horizontal drag is expected to tilt the stage to z -15.
        Assert.Contains("tilt: x 0, z -15", screen);
        Assert.DoesNotContain("btns_1", screen);
        Assert.True(Game.player.transform.position.x > 1f, screen);
        // Rolling is expected to spend juice, so the HUD must no longer read the starting 100ml.
        Assert.True(Game.player.remainJuice < 100, screen);
        Assert.DoesNotContain("label UIMain/juice: 100ml", screen);
        Assert.True(Game.cam.transform.position.y < 20f, screen);
        // From -15, two more 300-pixel drags would go far past -45 without a limit, so reading
        // exactly -45 checks the clamp.
        Do("drag 300 0", "drag 300 0");
        Assert.Contains("tilt: x 0, z -45", Show());
        // RevertStage gets 0.3 seconds to bring the tilt back to level.
        Do("press UIMain.RevertStage", "wait 0.3");
        Assert.Contains("tilt: x 0, z 0", Show());
    }

    [Fact]
    public void CannonLightsTheStepAndFliesTheBallToTheNextStep()
    {
        // Stored level 3 has two steps. The run passes the first step's cannon and is expected on
        // the second step (curStep 1, shown as 2/2), with the stage level again and the juicer 8
        // units along x.
        PlayerPrefs.SetInt("CurrentLevel", 3);
        Boot();
        Do("wait 1", "drag 100 0", "wait 4");
        var screen = Show();
        Assert.Contains("sprite UIMain/uiLevel/steps_2/Step_1: fill 1 #FADC32", screen);
        Assert.Equal(1, Game.curStep);
        Assert.Contains("step: 2/2 (level 5, on Level_05", screen);
        Assert.Contains("tilt: x 0, z 0", screen);
        Assert.Contains("goal: juicer dx 8, dz 0 from the ball", screen);
        Assert.Equal(PlayerState.Move, Game.player.state);
    }

    [Fact]
    public void JuicerBanksTheJuiceShowsTheWinScreenAndNextLevelMovesOn()
    {
        // From a saved total of 250 the win is expected to bank 95 more, giving 345. The same 95
        // is the base of the bonus-round sum below.
        Tools.SetArr("Juice", new[] { 0, 250 });
        Boot();
        Do("wait 1", "drag 100 0", "wait 5");
        var screen = Show();
        Assert.Contains("screens: UIWin", screen);
        Assert.Contains("label UIWin/totalNum: 345 ml", screen);
        Assert.Equal(345, Prefs.totalJuice);
        // Winning level 0 moves CurrentLevel to 1 and unlocks fruit 0, which the win screen offers
        // as Kiwi.
        Assert.Equal(1, Prefs.currentLevel);
        Assert.True(Prefs.fruitUnlock[0]);
        Assert.Contains("unlock/unlockPanel", screen);
        Assert.Contains("sprite UIWin/unlock/unlockFruit: ui_Kiwi", screen);
        Do("press UIWin.OnBtnUseClick", "wait 3", "press UIWin.NextLevel", "wait 2");
        screen = Show();
        // The newline right after UIMain proves that no other screen is listed after it.
        Assert.Contains("screens: UIMain\n", screen);
        Assert.Contains("label UIMain/uiLevel/level: Lv.2", screen);
        Assert.Equal(0, Prefs.fruit);
    }

    [Fact]
    public void FifthLevelEndsInABonusRoundThatAddsItsJuice()
    {
        // Stored level 4, the fifth level, runs two steps and then a bonus round with a 30-second
        // clock.
        PlayerPrefs.SetInt("CurrentLevel", 4);
        Boot();
        Do("wait 1", "drag 100 0", "wait 4", "drag 100 0", "wait 6");
        var screen = Show();
        Assert.Contains("uiBonus/clock", screen);
        Assert.Contains("label UIMain/uiBonus/timeCount: 30", screen);
        // The loop runs at most 20 rounds of four drags. Each round takes 2 seconds of game time,
        // so 40 seconds in all, past the 30-second clock, and it stops as soon as timesUp is
        // active.
        for (int i = 0; i < 20 && !UI.uiMain.uiBonus.timesUp.activeInHierarchy; i++)
            Do("drag 100 0", "wait 0.5", "drag -100 0", "wait 0.5", "drag 0 100", "wait 0.5", "drag 0 -100", "wait 0.5");
        screen = Show();
        int juiced = DemoManager.Instance.juice;
        Assert.True(juiced > 0, screen);
        Assert.Contains("uiBonus/timesUp", screen);
        Assert.Contains("label UIMain/uiBonus/count: " + juiced, screen);
        Assert.Contains("sprite UIMain/uiBonus/level: ui_", screen);
        Do("wait 6");
        screen = Show();
        Assert.Contains("screens: UIWin", screen);
        // Worked example: with 4 fruits juiced, the total and the ball's juice are both expected
        // at 95 + 5 * 4 = 115. The fresh save starts from 0.
        Assert.Equal(95 + 5 * juiced, Prefs.totalJuice);
        Assert.Equal(95 + 5 * juiced, Game.player.remainJuice);
    }

    [Fact]
    public void DeathOpensTheLoseScreenOrTheContinueOfferAndContinuingRestarts()
    {
        PlayerPrefs.SetInt("CurrentLevel", 5);
        // DeadCount 9 puts the next death on an unlock point. The first death raises it to 10 and
        // unlocks fruit 15, shown as Watermelon.
        PlayerPrefs.SetInt("DeadCount", 9);
        Boot();
        // The small drag, RevertStage and 3.5 seconds come before a 100-pixel drag the other way,
        // and the lose screen below shows that drag ends the run.
        Do("wait 1", "drag 10 0", "press UIMain.RevertStage", "wait 3.5", "drag -100 0", "wait 4");
        var screen = Show();
        Assert.Contains("screens: UILose", screen);
        Assert.Contains("sprite UILose/unlock/unlockFruit: ui_Watermelon", screen);
        Assert.Equal(10, Prefs.deadCount);
        Assert.True(Prefs.fruitUnlock[15]);
        // After Continue the run reaches the second step and fails again; this time UIContinue
        // opens over UIMain instead of UILose.
        Do("press UILose.Continue", "wait 2", "drag 100 0", "wait 4", "drag -100 0", "wait 3");
        screen = Show();
        Assert.Contains("screens: UIMain, UIContinue", screen);
        int before = Game.player.remainJuice;
        // Watching the ad (the phone's internalShowVideoAds call) is expected to resume on the
        // second step with more juice than before.
        Do("press UIContinue.OnBtnADClick", "wait 2");
        screen = Show();
        Assert.Contains("phone: internalShowVideoAds()", screen);
        Assert.Contains("screens: UIMain\n", screen);
        Assert.Equal(1, Game.curStep);
        Assert.Equal(PlayerState.Move, Game.player.state);
        Assert.True(Game.player.remainJuice > before, screen);
    }

    [Fact]
    public void SkipAfterADeathPutsTheBallAtTheCannonButNotOnTheLastStep()
    {
        PlayerPrefs.SetInt("CurrentLevel", 3);
        Boot();
        // Failing on the first step of the two-step level and continuing is expected to make the
        // skip button available.
        Do("wait 1", "drag -100 0", "wait 4", "press UILose.Continue", "wait 2");
        Assert.Contains("btnSkip", Show());
        Do("press UIMain.ShowConfirm");
        Assert.Contains("confirm/confirmPanel", Show());
        // Skipping plays a video ad and puts the ball on the cannon (dx 0, dz 0); three seconds
        // later it is expected on step 1.
        Do("press UIMain.SkipStage", "wait 0.1");
        var screen = Show();
        Assert.Contains("phone: internalShowVideoAds()", screen);
        Assert.Contains("goal: cannon dx 0, dz 0 from the ball", screen);
        Do("wait 3");
        Assert.Equal(1, Game.curStep);
        Assert.Equal(PlayerState.Move, Game.player.state);
        // On the last step the skip button is gone, and ShowConfirm opens no confirm panel.
        Do("press UIMain.ShowConfirm");
        screen = Show();
        Assert.DoesNotContain("btnSkip", screen);
        Assert.DoesNotContain("confirm", screen);
    }

    [Fact]
    public void SkinScreenPicksAndSwapsUnlockedFruitsAndExplainsLockedOnes()
    {
        // Of 21 fruits only 1, 3 and 18 are unlocked. Slot Fruit_n holds fruit n-1 and fruit
        // n-1+15, so Fruit_4 holds 3 and 18, and OnSwitchClick swaps between them.
        var unlocked = new bool[21];
        unlocked[1] = unlocked[3] = unlocked[18] = true;
        Tools.SetBoolArr("FruitUnlock", unlocked);
        Boot();
        Do("wait 1", "press UIMain.OnBtnMaterialsClick", "wait 1", "click Fruit_4");
        Assert.Equal(3, Prefs.fruit);
        Assert.Equal(Data.FruitList[3].trailColor, Game.trail.GetComponent<TrailRenderer>().material.color);
        Do("press Fruit_4.OnSwitchClick");
        Assert.Equal(18, Prefs.fruit);
        // Fruit_3 holds fruits 2 and 17, both locked. The click only shows the unlock banner and
        // leaves fruit 18 equipped.
        Do("click Fruit_3");
        var screen = Show();
        Assert.Contains("label UISkin/banner/bannerMsg: Reach the 2nd milestone to unlock this material.", screen);
        Assert.Equal(18, Prefs.fruit);
        Do("press UISkin.Back", "press UISkin.Back", "wait 1");
        Assert.Contains("sprite UIMain/fill: fill 1 #FAE65A", Show());
    }

    [Fact]
    public void JuiceCollectionListsEachFruitsJuiceSortedAndScrolls()
    {
        // The amounts add up to 40+200+0+10+30+5 = 285, which is below the 300 ml milestone. The
        // rows are expected in descending order with the zero last.
        Tools.SetArr("Juice", new[] { 40, 200, 0, 10, 30, 5 });
        Boot();
        Do("wait 1", "press UIMain.OnBtnJuicesClick", "wait 1");
        var screen = Show();
        Assert.Contains("label UIFootMark/total: 285 ml", screen);
        Assert.Contains("label UIFootMark/nextMile: Next milestone:  300ml", screen);
        // Each row line is cut after ": " so only its amount text is kept.
        var rows = screen.Split('\n').Where(l => l.StartsWith("label UIFootMark/roller/Juice(Clone)/juice")).Select(l => l.Substring(l.IndexOf(": ") + 2));
        Assert.Equal(new[] { "200 ml", "40 ml", "30 ml", "10 ml", "5 ml", "0 ml" }, rows);
        // Dragging 50 upward scrolls the roller, seen as a positive local y.
        Do("drag 0 50");
        Assert.True(UI.uiFootMark.roller.transform.localPosition.y > 0f);
    }

    [Fact]
    public void SettingsTogglesSurviveARestart()
    {
        Boot();
        Do("wait 1", "press UIMain.OnBtnSettingsClick", "wait 1");
        // All three toggles go off and the credits panel opens in a single visit.
        Do("press UISettings.OnBtnMusicClick", "press UISettings.OnBtnSoundClick", "press UISettings.OnBtnVibrateClick", "press UISettings.ShowCredits");
        var screen = Show();
        Assert.Contains("UISettings shows: panel, credits", screen);
        Assert.Contains("musicOff, soundOff, vibrateOff", screen);
        // Host.Reset without ResetPrefs keeps the saved settings. The second boot must therefore
        // show all three off, with no bgm, no vibration and no rolling sound until sound is turned
        // back on.
        Host.Reset();
        Boot();
        Do("wait 1", "press UIMain.OnBtnSettingsClick", "wait 1");
        screen = Show();
        Assert.Contains("UISettings shows: panel, musicOff, soundOff, vibrateOff", screen);
        Assert.DoesNotContain("music--bgm", screen);
        Assert.DoesNotContain("vibrate()", screen);
        Assert.DoesNotContain("fruit_roll", screen);
        // The trailing show command puts the screen dump into the output Do returns.
        Assert.Contains("fruit_roll (loop)", Do("press UISettings.OnBtnSoundClick", "show"));
    }

    [Fact]
    public void RatePromptAfterLevelSixCallsThePhone()
    {
        // Stored 5 is level 6 on screen; finishing both steps and moving on is expected to bring
        // up the rate prompt.
        PlayerPrefs.SetInt("CurrentLevel", 5);
        Boot();
        Do("wait 1", "drag 100 0", "wait 4", "drag 100 0", "wait 6", "press UIWin.NextLevel", "wait 3");
        Assert.Contains("screens: UIMain, UIRate", Show());
        Do("press UIRate.OnBtnRateClick", "wait 1");
        var screen = Show();
        Assert.Contains("phone: internalRating()", screen);
        Assert.Contains("screens: UIMain\n", screen);
        Assert.True(Prefs.rateShowed);
    }

    [Fact]
    public void BackClosesTheTopScreenThenAsksToExitAndYesQuits()
    {
        Boot();
        // The first back closes Settings; the second, with only UIMain left, opens the exit
        // prompt.
        Do("wait 1", "press UIMain.OnBtnSettingsClick", "wait 1", "back", "wait 1");
        Assert.Contains("screens: UIMain\n", Show());
        Do("back", "wait 1");
        var screen = Show();
        Assert.Contains("screens: UIExit, UIMain", screen);
        Assert.Contains("sprite UIExit/tomorrow/t_icon: ui_Cucumber", screen);
        Do("press UIExit.OnBtnYesClick");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void NextDayStartGrowsTheStreakAndUnlocksFruitSix()
    {
        // Today counts whole days since the Unix epoch, so yesterday's value makes this the second
        // day in a row, which offers fruit 6.
        PlayerPrefs.SetInt("LastLogin", (int)(Today - 1));
        Boot();
        Do("wait 1");
        var screen = Show();
        Assert.Contains("screens: UIMain, UIUnlock", screen);
        Assert.Contains("label UIUnlock/hint: Play 2 days in a row", screen);
        Assert.Contains("sprite UIUnlock/icon: ui_Cucumber", screen);
        Assert.Equal(2, Prefs.day);
        Do("press UIUnlock.OnBtnUseClick");
        Assert.Equal(6, Prefs.fruit);
        Assert.DoesNotContain("UIUnlock", Show());
    }

    [Fact]
    public void AVideoOnTheWinScreenLendsAFruitForADay()
    {
        var unlocked = new bool[21];
        unlocked[1] = unlocked[16] = true; // the offer is random: keep Lime (paired with the equipped Lemon) out of it
        Tools.SetBoolArr("FruitUnlock", unlocked);
        Boot();
        Do("wait 1", "drag 100 0", "wait 5", "press UIWin.OnTimeLimitClick", "press UIWin.OnBtnYesClick", "wait 1");
        // The lent fruit is picked at random, so the test reads which one it got and uses that
        // below.
        int fruit = Assert.Single(Prefs.curLimitFruit);
        var screen = Show();
        Assert.Contains("sprite UIWin/unlock/unlockFruit: " + Data.FruitList[fruit].uiName, screen);
        Do("wait 2", "press UIWin.NextLevel", "wait 2", "press UIMain.OnBtnMaterialsClick", "wait 1.5");
        // The slot and entry index come from fruit % 15. For example, fruit 17 lands in Fruit_3,
        // entry 2.
        var slot = "Fruit_" + (fruit % 15 + 1);
        var label = UI.uiSkin.fruits[fruit % 15].time;
        // Just after the trial starts almost a full day is left, so the countdown reads 23:59:5x.
        Assert.Matches(@"^23:59:5\d$", label.text);
        UI.uiSkin.fruits[fruit % 15].Init(fruit % 15); // a refresh while the countdown runs
        // Turns h:m:s into seconds. For example, 23:59:57 gives (23*60+59)*60+57 = 86397.
        System.Func<int> seconds = () => label.text.Split(':').Select(int.Parse).Aggregate((a, b) => a * 60 + b);
        int first = seconds();
        Do("wait 3.5");
        // 3.5 seconds must take off exactly 3 whole seconds, so a countdown that ticked twice
        // after the extra Init call would fail here.
        Assert.Equal(first - 3, seconds());
        Do("click " + slot);
        Assert.Equal(fruit, Prefs.fruit);
        Do("press UISkin.Back", "wait 1");
        // Moving the trial's start back a day ends it during play. The next failure and continue
        // fall back to fruit 1 and its trail colour.
        Prefs.limitFruitTime[0] -= 86400; // the day runs out during play
        Do("drag -100 0", "wait 4", "press UILose.Continue", "wait 2");
        Assert.Equal(1, Prefs.fruit);
        Assert.Equal(Data.FruitList[1].trailColor, Game.trail.GetComponent<TrailRenderer>().material.color);
        // The stored start is set 86401 seconds back and saved, so after a restart the trial is
        // dropped on load and fruit 1 stays equipped.
        PlayerPrefs.SetInt("LimitFruitTime_" + fruit, (int)Tools.GetNowSecond() - 86401);
        PlayerPrefs.Save();
        Host.Reset();
        Boot();
        Assert.Empty(Prefs.curLimitFruit);
        Assert.Equal(1, Prefs.fruit);
    }

    [Fact]
    public void SushiKillsAndTheBottleDoublesTheJuice()
    {
        PlayerPrefs.SetInt("CurrentLevel", 5);
        Boot();
        // At stored level 5, dragging toward -x and -y rolls the ball into the sushi. The lose
        // screen and a distance under 1.5 show the run ended there.
        Do("wait 1", "drag -100 -80", "wait 3");
        var sushi = Game.curLevel.GetComponentInChildren<SushiTrigger>();
        Assert.Contains("screens: UILose", Show());
        Assert.True(Vector3.Distance(sushi.transform.position, Game.player.transform.position) < 1.5f);
        Do("press UILose.Continue", "wait 2", "drag 100 0", "wait 4");
        int before = Game.player.remainJuice;
        // On the second step the drag toward the bottle must lift the juice above 1.7 times its
        // earlier value, which leaves room for juice spent rolling, and must hide the award.
        Do("drag 100 62", "wait 2");
        Assert.True(Game.player.remainJuice > 1.7f * before, Show());
        Assert.False(Game.curLevel.GetComponent<LevelCtrl>().award.activeSelf);
    }

    [Fact]
    public void FlippedLevelMirrorsTheCameraAndTheDrag()
    {
        // Stored level 10 is flipped, so a -100 drag is expected to move the ball toward +x, the
        // reverse of the unflipped drag case.
        PlayerPrefs.SetInt("CurrentLevel", 10);
        Boot();
        Do("wait 1", "drag -100 0", "wait 1");
        var screen = Show();
        Assert.Contains("flipped", screen);
        Assert.Contains("mirrored", screen);
        Assert.True(Game.player.transform.position.x > 1f, screen);
    }

    [Fact]
    public void AnHourAwayGivesTheStepsTheOtherSkin()
    {
        PlayerPrefs.SetInt("CurrentLevel", 10);
        // A LastLoginSecond of 1 lies far more than an hour back. With SingleCount 1 the boot is
        // expected to dress the steps in Floor_B.
        PlayerPrefs.SetInt("LastLoginSecond", 1);
        PlayerPrefs.SetInt("SingleCount", 1);
        Boot();
        Assert.Contains("(skin Floor_B)", Show());
    }

    [Fact]
    public void ThePhoneGetsEventsVibrationBannersAndAnInterstitial()
    {
        Tools.SetBool("RateShowed", true);
        Boot();
        // Sixty-two seconds of play come before the failure. A purchase of the first coin SKU then
        // gets a second to settle. Every listed call must appear in the phone log, and IsAdsFree
        // must still be false afterwards.
        Do("wait 62", "drag -100 0", "wait 4", "press UILose.Continue", "wait 2");
        Platform.Billing(Platform.coinSkus[0]);
        Host.Run(1f);
        var calls = string.Join("\n", AndroidPhone.Calls);
        Assert.Contains("cancelNotification()", calls);
        Assert.Contains("flurryLogEventMap(Level, level_fail_1, 1)", calls);
        Assert.Contains("vibrate()", calls);
        Assert.Contains("internalShowAdsBanner()", calls);
        Assert.Contains("internalShowAdsInterstitial()", calls);
        Assert.Contains("internalHideAdsBanner()", calls);
        Assert.Contains("internalBilling(", calls);
        Assert.False(Platform.IsAdsFree());
    }

    [Fact]
    public void SpecialListFliesThroughItsLevelsAndReturnsToARunningGame()
    {
        // Scene 1 is the special list. After two steps its Stage is on level 2, and its win
        // returns to scene 0 with isSpecial cleared and time scale 1.
        Boot(1);
        Do("wait 1", "drag 100 0", "wait 4", "drag 100 0", "wait 4");
        Assert.Equal(2, Host.Find<Stage>().curLevel);
        Do("drag 100 0", "wait 5");
        Assert.Contains("screens: UIWin", Show());
        Do("wait 2", "press UIWin.NextLevel", "wait 3");
        Assert.Equal(0, Application.loadedLevel);
        Assert.False(Game.isSpecial);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("screens: UIMain\n", Show());
        Do("drag 100 0", "wait 1");
        Assert.True(Game.player.transform.position.x > 1f);
    }

    [Fact]
    public void WalkThroughGoesLevelByLevelAndFreezesAfterTheLast()
    {
        // Scene 2 goes through its levels in order, and after the last NextLevel the time scale is
        // expected at 0.
        Boot(2);
        Do("wait 1", "drag 100 0", "wait 7", "press UIWin.NextLevel", "wait 3");
        var screen = Show();
        Assert.Contains("screens: UIMain\n", screen);
        Assert.Contains("on Level_02)", screen);
        Assert.Equal(PlayerState.Move, Game.player.state);
        Do("drag 100 0", "wait 7", "press UIWin.NextLevel", "wait 3", "drag 100 0", "wait 7", "press UIWin.NextLevel", "wait 5");
        Assert.Contains("screens: UIMain\n", Show());
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void BonusDemoCountsFruitsRolledIntoJuicers()
    {
        // Scene 3 is the bonus demo alone. Six rounds of four drags give 12 seconds to roll fruits
        // into the juicers.
        Boot(3);
        Do("wait 2");
        Assert.Contains("label Count: 0", Show());
        for (int i = 0; i < 6; i++)
            Do("drag 100 0", "wait 0.5", "drag -100 0", "wait 0.5", "drag 0 100", "wait 0.5", "drag 0 -100", "wait 0.5");
        int juiced = DemoManager.Instance.juice;
        Assert.True(juiced > 0);
        Assert.Contains("label Count: " + juiced, Show());
    }
}
