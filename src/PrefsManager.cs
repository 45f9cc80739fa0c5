/*
 * Loads the player's saved progress from PlayerPrefs when the scene singleton wakes, keeps it in
 * read-only properties, and writes each change back at once through its methods. Gameplay calls
 * such as AddJuice, AddDeadCount and the daily check in Start raise totals, then unlock fruits by
 * fixed index rules and record the newest unlock in curUnlock. Fruits can also be lent for a day
 * as timed trials, held in two parallel lists; a trial is dropped when it expires or when the
 * fruit is unlocked for good. If the selected fruit is neither unlocked nor on trial, it is moved
 * back to a usable one. Other members look up level data, sort and group juice amounts, and blend
 * fruit colors.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 本地数据管理器
/// </summary>
public class PrefsManager : SceneSingleton<PrefsManager>
{
    /// <summary>
    /// Juice one fruit must reach to fire the progress_juice event and, in TryUnlockFruit, to
    /// unlock fruit 14.
    /// </summary>
    public const float MAX_JUICE = 7000;

    /// <summary>
    /// 水果id
    /// </summary>
    public int fruit { get; private set; }
    /// <summary>
    /// 水量数组（长度等于水果种类数）
    /// </summary>
    public int[] juices { get; private set; }
    /// <summary>
    /// 是否已经打分
    /// </summary>
    public bool hasRated { get; private set; }
    /// <summary>
    /// 是否已经显示过评价
    /// </summary>
    public bool rateShowed { get; private set; }
    /// <summary>
    /// 当前关卡号
    /// </summary>
    public int currentLevel { get; private set; }
    /// <summary>
    /// 果汁解锁数组（长度等于水果种类数）
    /// </summary>
    public bool[] fruitUnlock { get; private set; }
    /// <summary>
    /// 上次登录的时间
    /// </summary>
    public int lastLogin { get; private set; }
    /// <summary>
    /// 累计登录天数
    /// </summary>
    public int day { get; private set; }
    /// <summary>
    /// 当前里程碑
    /// </summary>
    public int currentMile { get; private set; }
    /// <summary>
    /// 当前关卡还需完成的水量
    /// </summary>
    public int remainJuice { get; private set; }
    /// <summary>
    /// 当前刚解锁的水果
    /// </summary>
    public int curUnlock { get; private set; }
    /// <summary>
    /// 是否首次登录
    /// </summary>
    public bool firstOpen { get; private set; }
    /// <summary>
    /// 免费继续的次数
    /// </summary>
    public int freeContinue { get; private set; }
    /// <summary>
    /// 累计登录天数的最大值
    /// </summary>
    public int maxDay { get; private set; }
    /// <summary>
    /// 是否振动
    /// </summary>
    public bool vibrate { get; private set; }
    /// <summary>
    /// 最后一次登录的时间（单位：s）
    /// </summary>
    public int lastLoginSecond { get; private set; }
    /// <summary>
    /// 是否过了一个小时
    /// </summary>
    public bool hasPassOneHour { get; private set; }
    /// <summary>
    /// 单次通关次数
    /// </summary>
    public int singleCount { get; private set; }
    /// <summary>
    /// 双次通关次数
    /// </summary>
    public int doubleCount { get; private set; }
    /// <summary>
    /// 死亡次数
    /// </summary>
    public int deadCount { get; private set; }
    /// <summary>
    /// Fruit selected before the last SetFruit call; GetLastFruit returns to it when the current
    /// fruit stops being usable.
    /// </summary>
    public int lastFruit { get; private set; }

    /// <summary>
    /// 当前限时模式的水果
    /// </summary>
    public List<int> curLimitFruit { get; private set; }

    /// <summary>
    /// 限时水果的激活时间
    /// </summary>
    public List<int> limitFruitTime { get; private set; }

    /// <summary>
    /// 累计果汁量
    /// </summary>
    public int totalJuice
    {
        get
        {
            // Null or empty means nothing has been brewed yet, so the total is 0.
            if (juices == null || juices.Length == 0)
                return 0;
            return juices.Sum();
        }
    }
    public int curJuice
    {
        get
        {
            // The array only grows when juice is added, so a fruit past its end has brewed
            // nothing.
            if (juices == null || fruit >= juices.Length)
                return 0;
            return juices[fruit];
        }
    }
    /// <summary>
    /// 关卡奖励的果汁
    /// </summary>
    public bool hasAward
    {
        // remainJuice defaults to 100, so a fresh level whose level set has an award already
        // counts as having one.
        get { return remainJuice <= 100 && curLevelSet.award > 0; }
    }
    public Fruit curFruit
    {
        get
        {
            return Data.FruitList[fruit];
        }
    }
    /// <summary>
    /// 当前关卡的关卡数据（超出关卡数据后从第110关起循环）
    /// </summary>
    public LevelSet curLevelSet
    {
        get
        {
            return GetLevelSet(currentLevel);
        }
    }
    /// <summary>
    /// 某一关的关卡数据（超出关卡数据后从第110关起循环）
    /// </summary>
    public LevelSet GetLevelSet(int level)
    {
        // Past the end of the list, levels cycle through entries 110 to Count-1, so the list needs
        // more than 110 entries. With 150 entries, level 150 gives (0 % 40) + 110 = 110, level 189
        // gives 149, and level 190 wraps back to 110.
        if (level >= Data.LevelSetList.Count)
        {
            return Data.LevelSetList[(level - Data.LevelSetList.Count) % (Data.LevelSetList.Count - 110) + 110];
        }
        else
        {
            return Data.LevelSetList[level];
        }
    }
    /// <summary>
    /// 主线程启动时初始化的数据
    /// </summary>
    protected override void InitOnAwake()
    {
        // Fruit 1 is the default selection and the only fruit unlocked on a fresh install.
        fruit = PlayerPrefs.GetInt("Fruit", 1);
        lastFruit = PlayerPrefs.GetInt("LastFruit", 1);
        // May stay null until the first AddJuice; every reader checks for that.
        juices = Tools.GetIntArr("Juice");
        hasRated = Tools.GetBool("HasRated", false);
        rateShowed = Tools.GetBool("RateShowed", false);
        currentLevel = PlayerPrefs.GetInt("CurrentLevel");
        fruitUnlock = Tools.GetBoolArr("FruitUnlock");
        // Unlock flags cover fruit ids 0 to 20. A fresh install gets 21 slots with only fruit 1
        // unlocked. A shorter saved array is padded to 21 with its flags kept, so lookups up to
        // index 20 stay in range.
        if (fruitUnlock == null)
        {
            fruitUnlock = new bool[21];
            fruitUnlock[1] = true;
            Tools.SetBoolArr("FruitUnlock", fruitUnlock);
        }
        else if (fruitUnlock.Length < 21)
        {
            bool[] arr = new bool[21];
            Array.Copy(fruitUnlock, arr, fruitUnlock.Length);
            fruitUnlock = arr;
            Tools.SetBoolArr("FruitUnlock", fruitUnlock);
        }
        lastLogin = PlayerPrefs.GetInt("LastLogin");
        day = PlayerPrefs.GetInt("Day", 1);
        currentMile = PlayerPrefs.GetInt("CurrentJuice");
        remainJuice = PlayerPrefs.GetInt("RemainJuice", 100);
        // -1 means there is no fresh unlock to show.
        curUnlock = PlayerPrefs.GetInt("CurUnlock", -1);
        firstOpen = Tools.GetBool("FirstOpen", true);
        freeContinue = PlayerPrefs.GetInt("FreeContinue");
        maxDay = PlayerPrefs.GetInt("MaxDay");
        vibrate = Tools.GetBool("Vibrate", true);

        // -1 on first launch keeps hasPassOneHour false below.
        lastLoginSecond = PlayerPrefs.GetInt("LastLoginSecond", -1);

        singleCount = PlayerPrefs.GetInt("SingleCount");
        doubleCount = PlayerPrefs.GetInt("DoubleCount");

        deadCount = PlayerPrefs.GetInt("DeadCount");

        // Order matters here. The trial lists must be loaded before UpdateLimitFruit prunes
        // expired trials, and both must run before UpdateUnlock checks whether the saved fruit is
        // still usable.
        InitLimitFruit();
        UpdateLimitFruit();
        UpdateUnlock();

        //是否距上次登录已过一小时
        int curSecond = GetNowSecond();
        // The gap must be strictly more than 3600 s: last 1000 and now 4601 gives true, now 4600
        // gives false. The new time is saved at once, so each launch is measured against the
        // previous launch.
        hasPassOneHour = lastLoginSecond > 0 && curSecond > lastLoginSecond + 60 * 60;
        lastLoginSecond = curSecond;
        PlayerPrefs.SetInt("LastLoginSecond", lastLoginSecond);
    }
    /// <summary>
    /// 每日解锁的水果
    /// </summary>
    public int sevenDayUnlock { get; private set; }
    /// <summary>
    /// 新增的免费继续
    /// </summary>
    public int dayFree { get; private set; }
    /// <summary>
    /// 当天Start执行的数据
    /// </summary>
    void Start()
    {
        // Days since the epoch, compared with lastLogin, which is stored in the same unit.
        long today = Tools.GetNowSecond() / 86400L;
        // -1 means no daily unlock and no new free continue happened on this launch.
        sevenDayUnlock = -1;
        dayFree = -1;
        // Only a login exactly one day after the last one extends the streak; lastLogin 0 means no
        // login has been recorded yet.
        if (lastLogin != 0 && today == lastLogin + 1)
        {
            this.day++;
            PlayerPrefs.SetInt("Day", this.day);
            int newUnlock = -1;
            //第二天解锁香蕉
            if (this.day >= 2 && !fruitUnlock[6])
            {
                fruitUnlock[6] = true;
                newUnlock = 6;
            }
            //第四天解锁葡萄
            if (this.day >= 4 && !fruitUnlock[7])
            {
                fruitUnlock[7] = true;
                newUnlock = 7;
            }
            //第七天解锁芒果
            if (this.day >= 7 && !fruitUnlock[8])
            {
                fruitUnlock[8] = true;
                newUnlock = 8;
            }
            // Saves and reports only when something was unlocked; progress_fruit uses 1-based ids.
            if (newUnlock >= 0)
            {
                Tools.SetBoolArr("FruitUnlock", fruitUnlock);
                curUnlock = newUnlock;
                sevenDayUnlock = newUnlock;
                PlayerPrefs.SetInt("CurUnlock", curUnlock);
                Flurry.LogEvent("Progress", "progress_fruit", newUnlock + 1);
            }
            // Because of maxDay, a streak that restarts and climbs again earns a reward only on
            // days beyond the best streak so far. A fruit unlock replaces that day's free
            // continue.
            if (this.day > maxDay)
            {
                maxDay = this.day;
                PlayerPrefs.SetInt("MaxDay", maxDay);
                dayFree = this.day;
                //如果没有解锁新功能,每日登录的免费继续加一
                if (newUnlock < 0)
                    AddFreeContinue(1);
            }
        }
        else if (today != lastLogin)
        {
            // A gap of more than one day, or a first login, restarts the streak at 1; a second
            // launch on the same day changes nothing.
            this.day = 1;
            PlayerPrefs.SetInt("Day", this.day);
        }
        if (today > lastLogin)
        {
            // Saved only when the day moves forward, so a clock set back leaves lastLogin
            // unchanged.
            lastLogin = (int)today;
            PlayerPrefs.SetInt("LastLogin", lastLogin);
        }
    }
    /// <summary>
    /// 切换水果
    /// </summary>
    /// <param name="id"></param>
    public void SetFruit(int id)
    {
        // The old fruit is remembered first so GetLastFruit can return to it; ChangeFruit
        // listeners receive the new id.
        lastFruit = fruit;
        fruit = id;
        PlayerPrefs.SetInt("LastFruit", lastFruit);
        PlayerPrefs.SetInt("Fruit", fruit);
        MsgCenter.SendMsg("ChangeFruit", id);
    }
    /// <summary>
    /// 增加果汁量
    /// </summary>
    /// <param name="juice"></param>
    public void AddJuice(int juice)
    {
        // Analytics only. Events use 1-based level numbers: level_win for levels below 101, Single
        // for gains under 100 in chosen level ranges, and a progress event on every tenth level,
        // where level index 18 reports 20.
        if (currentLevel < 50)
            Flurry.LogEvent("Level", "level_win_1", currentLevel + 1);
        else if (currentLevel < 101)
            Flurry.LogEvent("Level", "level_win_2", currentLevel + 1);
        if (juice < 100)
        {
            if (currentLevel < 20 || currentLevel.IsBetween(45, 49) || currentLevel.IsBetween(85, 89) || currentLevel.IsBetween(100, 104))
                Flurry.LogEvent("Single", "Single_" + (currentLevel + 1), juice);
        }
        if (currentLevel % 10 == 8)
        {
            if (currentLevel < 500)
                Flurry.LogEvent("Progress", "progress_level_1", currentLevel + 2);
            else if (currentLevel < 1000)
                Flurry.LogEvent("Progress", "progress_level_2", currentLevel + 2);
        }
        Flurry.LogOnceEvent("fruit", "fruit_firstUse", fruit + 1);
        Flurry.LogEvent("fruit", "fruit_use", fruit + 1);

        // Runs before the juice is added, so mPreMixedColor keeps the color from before this gain
        // for GetPreMixedColor.
        CalculateMixedColor();
        // The array grows only as far as the current fruit id, padding with zeros and keeping
        // earlier amounts; length 3 with fruit 5 becomes length 6.
        if (juices == null)
        {
            juices = new int[fruit + 1];
        }
        else if (fruit >= juices.Length)
        {
            int[] arr = new int[fruit + 1];
            Array.Copy(juices, arr, juices.Length);
            juices = arr;
        }
        juices[fruit] += juice;
        if (juices[fruit] >= MAX_JUICE)
            Flurry.LogOnceEvent("Progress", "progress_juice", fruit + 1);
        Tools.SetArr("Juice", juices);
        TryUnlockFruit();
    }

    //从死亡模式中回来不同于闯关增加果汁，不应该调用flurry统计
    public void AddJuiceNew(int juice)
    {
        // Same steps as AddJuice, without the level and fruit-use events.
        CalculateMixedColor();
        if (juices == null)
        {
            juices = new int[fruit + 1];
        }
        else if (fruit >= juices.Length)
        {
            int[] arr = new int[fruit + 1];
            Array.Copy(juices, arr, juices.Length);
            juices = arr;
        }
        juices[fruit] += juice;
        if (juices[fruit] >= MAX_JUICE)
            Flurry.LogOnceEvent("Progress", "progress_juice", fruit + 1);
        Tools.SetArr("Juice", juices);
        TryUnlockFruit();
    }
    /// <summary>
    /// 当前解锁的水果
    /// </summary>
    public int curUnlockFruit { get; private set; }


    /// <summary>
    /// 尝试解锁产出果汁的水果
    /// </summary>
    void TryUnlockFruit()
    {
        int total = totalJuice;

        int cur = currentMile;
        // Moves currentMile past each milestone whose amount the total has reached and stops at
        // the first one still out of reach. Amounts 100, 300, 600 with total 350 and currentMile 0
        // give 2.
        while (cur < Data.JuiceList.Count)
        {
            if (Data.JuiceList[cur].amount > totalJuice)
                break;
            cur++;
        }
        if (currentMile != cur)
        {
            currentMile = cur;
            PlayerPrefs.SetInt("CurrentJuice", currentMile);
        }
        int mileUnlock = -1;
        int newUnlock = -1;
        // Each milestone maps to a fixed fruit. Milestones 0 to 4 unlock fruits 0 and 2 to 5, and
        // milestones 5 to 9 unlock fruits 9 to 13, skipping the day-streak fruits 6 to 8.
        // JuiceList needs at least ten entries. If several unlock at once, newUnlock and
        // mileUnlock keep the last and highest one.
        if (!fruitUnlock[0] && total >= Data.JuiceList[0].amount)
        {
            fruitUnlock[0] = true;
            mileUnlock = 0;
            newUnlock = 0;
        }
        if (!fruitUnlock[2] && total >= Data.JuiceList[1].amount)
        {
            fruitUnlock[2] = true;
            mileUnlock = 1;
            newUnlock = 2;
        }
        if (!fruitUnlock[3] && total >= Data.JuiceList[2].amount)
        {
            fruitUnlock[3] = true;
            mileUnlock = 2;
            newUnlock = 3;
        }
        if (!fruitUnlock[4] && total >= Data.JuiceList[3].amount)
        {
            fruitUnlock[4] = true;
            mileUnlock = 3;
            newUnlock = 4;
        }
        if (!fruitUnlock[5] && total >= Data.JuiceList[4].amount)
        {
            fruitUnlock[5] = true;
            mileUnlock = 4;
            newUnlock = 5;
        }
        //跳过周的水果，增加一个果汁的判断
        if (!fruitUnlock[9] && total >= Data.JuiceList[5].amount)
        {
            fruitUnlock[9] = true;
            mileUnlock = 5;
            newUnlock = 9;
        }
        if (!fruitUnlock[10] && total >= Data.JuiceList[6].amount)
        {
            fruitUnlock[10] = true;
            mileUnlock = 6;
            newUnlock = 10;
        }
        if (!fruitUnlock[11] && total >= Data.JuiceList[7].amount)
        {
            fruitUnlock[11] = true;
            mileUnlock = 7;
            newUnlock = 11;
        }
        if (!fruitUnlock[12] && total >= Data.JuiceList[8].amount)
        {
            fruitUnlock[12] = true;
            mileUnlock = 8;
            newUnlock = 12;
        }
        if (!fruitUnlock[13] && total >= Data.JuiceList[9].amount)
        {
            fruitUnlock[13] = true;
            mileUnlock = 9;
            newUnlock = 13;
        }
        // Fruit 14 depends on one fruit reaching MAX_JUICE, not on the total, so it sets no
        // milestone. Both callers fill juices before calling, so it is not null here.
        if (!fruitUnlock[14] && Mathf.Max(juices) >= MAX_JUICE)
        {
            fruitUnlock[14] = true;
            newUnlock = 14;
        }
        if (newUnlock >= 0)
        {
            // Unlocking a fruit that was on trial ends that trial through TryDeactiveLimitFruit
            // below.
            isFruitUnlock = true;
            curUnlockFruit = newUnlock;
            Tools.SetBoolArr("FruitUnlock", fruitUnlock);
            curUnlock = newUnlock;
            PlayerPrefs.SetInt("CurUnlock", curUnlock);
            Flurry.LogEvent("Progress", "progress_fruit", newUnlock + 1);
            TryDeactiveLimitFruit();
            if (mileUnlock >= 0)
                Flurry.LogEvent("Progress", "progress_milestone", mileUnlock + 1);
        }
    }
    /// <summary>
    /// 更新水果解锁的动态属性
    /// </summary>
    void UpdateUnlock()
    {
        // A selected fruit that is neither unlocked nor on trial falls back to fruit 1, and a
        // pending curUnlock that points at a locked fruit is cleared.
        if (!fruitUnlock[fruit] && !curLimitFruit.Contains(fruit))
        {
            fruit = 1;
            PlayerPrefs.SetInt("Fruit", fruit);
        }
        if (curUnlock >= 0 && curUnlock < fruitUnlock.Length)
        {
            if (!fruitUnlock[curUnlock])
            {
                curUnlock = -1;
                PlayerPrefs.SetInt("CurUnlock", curUnlock);
            }
        }
    }
    /// <summary>
    /// 根据果汁量排序的水果种类和果汁量结构体
    /// </summary>
    public struct SortJuice
    {
        public int id;
        public int juice;
    }
    /// <summary>
    /// 取得按果汁量排序的数组
    /// </summary>
    /// <returns></returns>
    public SortJuice[] GetSortJuices()
    {
        // With no juice yet, returns one entry for the default fruit 1 with 0 juice, so callers
        // always get at least one element.
        if (juices == null || juices.Length == 0)
        {
            SortJuice[] arr = new SortJuice[1];
            arr[0] = new SortJuice();
            arr[0].id = 1;
            arr[0].juice = 0;
            return arr;
        }
        else
        {
            SortJuice[] arr = new SortJuice[juices.Length];
            for (int i = 0; i < juices.Length; i++)
            {
                arr[i] = new SortJuice();
                arr[i].id = i;
                arr[i].juice = juices[i];
            }
            // Juices [5, 9, 5] sort to ids 1, 0, 2.
            Array.Sort(arr, new Com());
            return arr;
        }
    }

    /// <summary>
    /// 比较器：按果汁量降序，果汁量相同按id升序
    /// </summary>
    class Com : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            SortJuice a = (SortJuice)x;
            SortJuice b = (SortJuice)y;
            // Negating the juice comparison gives descending order; equal juice falls back to
            // ascending id.
            int ret = a.juice.CompareTo(b.juice);
            if (ret == 0)
                return a.id.CompareTo(b.id);
            else
                return -ret;
        }
    }

    /// <summary>
    /// 七组果汁量之比
    /// </summary>
    /// <returns></returns>
    public int[] GetJuiceWeights()
    {
        int[] weights = new int[7];
        // Sums fruit ids into seven fixed groups; GetJuice returns 0 for ids past the end of the
        // array.
        weights[0] = GetJuice(3) + GetJuice(4) + GetJuice(5) + GetJuice(11) + GetJuice(13);
        weights[1] = GetJuice(1) + GetJuice(10);
        weights[2] = GetJuice(12);
        weights[3] = GetJuice(0) + GetJuice(6);
        weights[4] = GetJuice(8);
        weights[5] = GetJuice(2) + GetJuice(9) + GetJuice(14);
        weights[6] = GetJuice(7);
        return weights;
    }
    int GetJuice(int index)
    {
        if (juices == null || index >= juices.Length)
            return 0;
        return juices[index];
    }
    /// <summary>
    /// 是否解锁新的水果
    /// </summary>
    [HideInInspector]
    public bool isFruitUnlock;

    /// <summary>
    /// 获取主角当前混合颜色（增加果汁量与解锁的检查前）
    /// </summary>
    /// <returns></returns>
    public Color GetPreMixedColor()
    {
        return mPreMixedColor;
    }
    /// <summary>
    /// 获取主角当前混合颜色（增加果汁量与解锁的检查后）
    /// </summary>
    /// <returns></returns>
    public Color GetCurMixedColor()
    {
        CalculateMixedColor();
        return mPreMixedColor;
    }
    Color mPreMixedColor;//检查果汁量与解锁前的颜色

    /// <summary>
    /// 计算主角当前的混合色
    /// </summary>
    Color CalculateMixedColor()
    {
        // With no juice, or less than 50 in total, the color is fruit 1's uiColor.
        if (juices == null)
        {
            mPreMixedColor = Data.FruitList[1].uiColor;
            return mPreMixedColor;
        }
        float total = juices.Sum();
        if (total < 50)
        {
            mPreMixedColor = Data.FruitList[1].uiColor;
            return mPreMixedColor;
        }
        mPreMixedColor = new Color(0, 0, 0);

        // Each fruit's weight is its share of the total divided by its color's grayscale, so
        // darker colors weigh more. The weights are then renormalized to sum to 1. Two fruits with
        // equal juice and grayscale 0.5 and 0.25 end up weighted 1/3 and 2/3.
        float totalrev = 1 / total;
        float[] weights = new float[juices.Length];
        for (int i = 0; i < juices.Length; i++)
        {
            weights[i] = juices[i] / Data.FruitList[i].uiColor.grayscale * totalrev;
        }
        totalrev = 1 / weights.Sum();
        for (int i = 0; i < juices.Length; i++)
        {
            mPreMixedColor += weights[i] * Data.FruitList[i].uiColor * totalrev;
        }
        // Scales the color so its brightest channel becomes 1, then sets full opacity.
        mPreMixedColor /= Mathf.Max(mPreMixedColor.r, mPreMixedColor.g, mPreMixedColor.b);
        mPreMixedColor.a = 1;
        return mPreMixedColor;
    }
    /// <summary>
    /// 评价展示过，发送通知
    /// </summary>
    public void RateShow()
    {
        rateShowed = true;
        Tools.SetBool("RateShowed", rateShowed);
        // GameManager refreshes its ad state after the flag is saved.
        SceneSingleton<GameManager>.Instance.UpdateADState();
    }
    /// <summary>
    /// 进入下一级
    /// </summary>
    public void NextLevel()
    {
        currentLevel++;
        PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        // Completing the first level clears firstOpen for good.
        if (firstOpen)
        {
            firstOpen = false;
            Tools.SetBool("FirstOpen", false);
        }
    }
    /// <summary>
    /// 给评价
    /// </summary>
    public void Rate()
    {
        hasRated = true;
        Tools.SetBool("HasRated", hasRated);
    }
    /// <summary>
    /// 设置关卡剩余的水量
    /// </summary>
    /// <param name="juice"></param>
    public void SetRemainJuice(float juice)
    {
        // Rounded so it can be stored as an int.
        remainJuice = juice.RoundToInt();
        PlayerPrefs.SetInt("RemainJuice", remainJuice);
    }
    /// <summary>
    /// 去掉果汁解锁限制
    /// </summary>
    public void UnlockAll()
    {
        for (int i = 0; i < fruitUnlock.Length; i++)
        {
            fruitUnlock[i] = true;
        }
        Tools.SetBoolArr("FruitUnlock", fruitUnlock);
    }
    /// <summary>
    /// 清除解锁水果
    /// </summary>
    public void SetUnlock()
    {
        curUnlock = -1;
        PlayerPrefs.SetInt("CurUnlock", curUnlock);
    }
    /// <summary>
    /// 增加免费继续的次数
    /// </summary>
    /// <param name="count"></param>
    public void AddFreeContinue(int count)
    {
        freeContinue += count;
        // Capped at 5, so 4 plus 3 gives 5.
        if (freeContinue > 5)
            freeContinue = 5;
        PlayerPrefs.SetInt("FreeContinue", freeContinue);
    }
    /// <summary>
    /// 振动开关
    /// </summary>
    public void ChangeVibrateState()
    {
        vibrate = !vibrate;
        Tools.SetBool("Vibrate", vibrate);
    }
    /// <summary>
    /// 单次通关数量增加
    /// </summary>
    public void AddSingleCount()
    {
        singleCount++;
        PlayerPrefs.SetInt("SingleCount", singleCount);
    }
    /// <summary>
    /// 双次通关数量增加
    /// </summary>
    public void AddDoubleCount()
    {
        doubleCount++;
        PlayerPrefs.SetInt("DoubleCount", doubleCount);
    }
    /// <summary>
    /// 判断双次还是单次通关
    /// </summary>
    /// <param name="isDouble"></param>
    /// <returns></returns>
    public int GetRandomType(bool isDouble)
    {
        if (isDouble)
        {
            // Cycles 0,0,0,1,1,1,2,2,2 over every nine double clears.
            return doubleCount % 9 / 3;
        }
        else
        {
            // Over every five single clears the results are 0, 1, 0, 1, 2.
            int rem = singleCount % 5;
            if (rem == 4)
                return 2;
            else
                return rem % 2;
        }
    }
    /// <summary>
    /// 当前死亡模式赠送的水果
    /// </summary>
    public int deadUnlock
    {
        get
        {
            // Returns the pending unlock once and resets it to -1, so a second read gives -1.
            int fruit = curDeadUnlock;
            curDeadUnlock = -1;
            return fruit;
        }
    }
    int curDeadUnlock = -1;
    /// <summary>
    /// Death counts at which fruits 15 to 20 unlock, in that order.
    /// </summary>
    static int[] deadUnlockArr = new int[] { 10, 25, 45, 75, 115, 165 };// 新添加的水果
    /// <summary>
    /// 是否刚好在死亡次数的积分点
    /// </summary>
    public bool atPoint
    {
        get
        {
            for (int i = 0; i < deadUnlockArr.Length; i++)
            {
                if (deadCount == deadUnlockArr[i])
                    return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 死亡模式的免费继续或解锁是否可用
    /// </summary>
    public bool isDeadUnlcokAvailable
    {
        get
        {
            // At exactly the last threshold, 165, this depends on a pending dead unlock. Below it,
            // level index 5 or higher is needed. Above it, the result is false.
            return deadCount == deadUnlockArr[5] ? curDeadUnlock >= 0 : currentLevel >= 5 && deadCount < deadUnlockArr[5];
        }
    }
    /// <summary>
    /// 死亡模式前一个可解锁果汁进度
    /// </summary>
    public float preUnlockFill { get; private set; }
    /// <summary>
    /// 死亡模式中刚刚点击的死亡计数是否增加
    /// </summary>
    public bool isAddDeadCount { get { return mPreDeadCount != deadCount; } }
    int mPreDeadCount;
    /// <summary>
    /// 死亡模式的下一个可解锁果汁的进度
    /// </summary>
    public float deadUnlockFill
    {
        get
        {
            // Reading this records the count, so isAddDeadCount is false until AddDeadCount runs
            // again; it also sets preUnlockFill.
            mPreDeadCount = deadCount;
            int index = 0;
            // Finds the first threshold at or above deadCount and measures from the one before it
            // (0 for the first). With deadCount 30: threshold 45, previous 25, fill 5/20 = 0.25
            // and preUnlockFill 4/20 = 0.2. At exactly 25 the fill is 1.
            for (; index < deadUnlockArr.Length; index++)
            {
                if (deadUnlockArr[index] >= deadCount)
                    break;
            }
            int pre = index > 0 ? deadUnlockArr[index - 1] : 0;
            preUnlockFill = (deadCount - pre - 1) / (float)(deadUnlockArr[index] - pre);
            return (deadCount - pre) / (float)(deadUnlockArr[index] - pre);
        }
    }
    /// <summary>
    /// 死亡次数增加
    /// </summary>
    public void AddDeadCount()
    {
        deadCount++;
        PlayerPrefs.SetInt("DeadCount", deadCount);
        // Thresholds are checked with >= so a missed unlock is caught. The highest newly unlocked
        // fruit becomes curDeadUnlock, which deadUnlock hands out once.
        int newUnlock = -1;
        if (deadCount >= deadUnlockArr[0] && !fruitUnlock[15])
        {
            fruitUnlock[15] = true;
            newUnlock = 15;
        }
        if (deadCount >= deadUnlockArr[1] && !fruitUnlock[16])
        {
            fruitUnlock[16] = true;
            newUnlock = 16;
        }
        if (deadCount >= deadUnlockArr[2] && !fruitUnlock[17])
        {
            fruitUnlock[17] = true;
            newUnlock = 17;
        }
        if (deadCount >= deadUnlockArr[3] && !fruitUnlock[18])
        {
            fruitUnlock[18] = true;
            newUnlock = 18;
        }
        if (deadCount >= deadUnlockArr[4] && !fruitUnlock[19])
        {
            fruitUnlock[19] = true;
            newUnlock = 19;
        }
        if (deadCount >= deadUnlockArr[5] && !fruitUnlock[20])
        {
            fruitUnlock[20] = true;
            newUnlock = 20;
        }
        if (newUnlock > 0)
        {
            curDeadUnlock = newUnlock;
            Tools.SetBoolArr("FruitUnlock", fruitUnlock);
            TryDeactiveLimitFruit();
        }
    }
    public int GetLastFruit()
    {
        // Falls back to fruit 1 when lastFruit is out of range, or locked and not on trial.
        if (lastFruit >= 0 && lastFruit < fruitUnlock.Length)
        {
            if (fruitUnlock[lastFruit] || curLimitFruit.Contains(lastFruit))
                return lastFruit;
            else
                return 1;
        }
        return 1;
    }

    /// <summary>
    /// 获取现在时间的秒数
    /// </summary>
    /// <returns></returns>
    int GetNowSecond()
    {
        // Unix seconds, kept as int in PlayerPrefs.
        return (int)Tools.GetNowSecond();
    }

    /// <summary>
    /// 限时水果的初始化
    /// </summary>
    public void InitLimitFruit()
    {
        // curLimitFruit and limitFruitTime are parallel lists: index i in both describes one
        // trial, and every add or remove below touches both. Each start time is saved under a key
        // built from the fruit id.
        curLimitFruit = Tools.GetIntList("CurLimitFruit");
        limitFruitTime = new List<int>();
        for (int i = 0; i < curLimitFruit.Count; i++)
        {
            limitFruitTime.Add(PlayerPrefs.GetInt("LimitFruitTime_" + curLimitFruit[i]));
        }
    }

    int mLimitFruit;
    /// <summary>
    /// 获取一个未解锁的水果（不选择按登录天数解锁的水果）
    /// </summary>
    /// <returns></returns>
    public int GetLimitFruit()
    {
        List<int> unlockableFruit = new List<int>();
        for (int i = 0; i < fruitUnlock.Length; i++)
        {
            // Candidates are locked fruits not already on trial, excluding the day-streak fruits 6
            // to 8; -1 means none are left. The pick is kept in mLimitFruit for ActiveLimitFruit,
            // which has to be called after this.
            if (i != 6 && i != 7 && i != 8 && !fruitUnlock[i] && !curLimitFruit.Contains(i))
                unlockableFruit.Add(i);
        }
        if (unlockableFruit.Count <= 0)
            mLimitFruit = -1;
        else
            mLimitFruit = unlockableFruit[UnityEngine.Random.Range(0, unlockableFruit.Count)];
        return mLimitFruit;
    }
    /// <summary>
    /// 激活当前的限时水果
    /// </summary>
    public void ActiveLimitFruit()
    {
        // Starts a trial, timed from now, for the fruit picked by the last GetLimitFruit call.
        curLimitFruit.Add(mLimitFruit);
        Tools.SetList("CurLimitFruit", curLimitFruit);
        int nowSecond = GetNowSecond();
        limitFruitTime.Add(nowSecond);
        PlayerPrefs.SetInt("LimitFruitTime_" + mLimitFruit, nowSecond);
    }

    /// <summary>
    /// 尝试取消限时的水果
    /// </summary>
    void TryDeactiveLimitFruit()
    {
        bool flag = false;
        // Walks backwards so RemoveAt does not shift entries that are still to be checked.
        for (int i = curLimitFruit.Count - 1; i >= 0; i--)
        {
            //当解锁限时模式的水果时，检查是否需要取消限时模式
            if (fruitUnlock[curLimitFruit[i]])
            {
                curLimitFruit.RemoveAt(i);
                limitFruitTime.RemoveAt(i);
                flag = true;
            }
        }
        if (flag)
            Tools.SetList("CurLimitFruit", curLimitFruit);
    }
    /// <summary>
    /// 更新当前的限时水果
    /// </summary>
    public void UpdateLimitFruit()
    {
        int nowSecond = GetNowSecond();
        bool flag = false;
        for (int i = curLimitFruit.Count - 1; i >= 0; i--)
        {
            //当限时水果体验超时，删除
            if (nowSecond - limitFruitTime[i] >= 86400)
            {
                curLimitFruit.RemoveAt(i);
                limitFruitTime.RemoveAt(i);
                flag = true;
            }
        }
        if (flag)
            Tools.SetList("CurLimitFruit", curLimitFruit);
        // If the selected fruit's trial just ended, switches to the previous fruit or to fruit 1.
        if (!fruitUnlock[fruit] && !curLimitFruit.Contains(fruit))
        {
            fruit = GetLastFruit();
            PlayerPrefs.SetInt("Fruit", fruit);
        }
    }
    /// <summary>
    /// 获取限时状态下剩余的秒数
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetLimitTimeLeft(int id)
    {
        int i = curLimitFruit.IndexOf(id);
        if (i >= 0)
        {
            // A trial activated at 1000, with now at 50000, has 86400 - 50000 + 1000 = 37400
            // seconds left; a fruit not on trial gives 0.
            return 86400 - GetNowSecond() + limitFruitTime[i];
        }
        else
        {
            return 0;
        }
    }
}
