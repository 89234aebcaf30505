using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The core services the managers call: timers, events, a girl's bonuses, achievements and the gift-code check.
/// (The race reward turned into a RewardInfo is checked at the end of a level, RaceRuntimeTests.)
/// </summary>
public class CoreServiceTests
{
    [Fact]
    public void TimersFireOnceOrRepeatAndStop()
    {
        NewProcess.Run(typeof(CoreServiceTests), nameof(Timers));
    }

    static void Timers()
    {
        Boot.Start();
        List<string> fired = new List<string>();
        TimeBackHandle once = args => fired.Add("once " + args[0]);
        TimeBackHandle repeat = args => fired.Add("repeat");
        TimeBackHandle removed = args => fired.Add("removed");

        // once after a second, with its arguments; three times a second after a wait of half a second; and one
        // taken back before its time
        TimeManager.AddTimeBack(once, 0f, 1f, 1, "a");
        TimeManager.AddTimeBack(repeat, 0.5f, 1f, 3);
        TimeManager.AddTimeBack(removed, 0f, 1f);
        TimeManager.RemoveTimeBack(removed);
        Engine.RunSeconds(0.9f);
        Assert.Empty(fired);
        Engine.RunSeconds(0.2f);
        Assert.Equal(new[] { "once a" }, fired);
        Engine.RunSeconds(0.5f);
        Assert.Equal(new[] { "once a", "repeat" }, fired);
        Engine.RunSeconds(3f);
        Assert.Equal(new[] { "once a", "repeat", "repeat", "repeat" }, fired);

        // the paused game does not count
        fired.Clear();
        TimeManager.AddTimeBack(once, 0f, 1f, 1, "b");
        Main.Puase(true);
        Engine.RunSeconds(2f);
        Main.Puase(false);
        Assert.Empty(fired);
        Engine.RunSeconds(1.1f);
        Assert.Equal(new[] { "once b" }, fired);

        // a callback that takes back another one due in the same frame: that one does not fire
        fired.Clear();
        TimeBackHandle second = args => fired.Add("second");
        TimeBackHandle first = args => { fired.Add("first"); TimeManager.RemoveTimeBack(second); };
        TimeManager.AddTimeBack(first, 0f, 1f);
        TimeManager.AddTimeBack(second, 0f, 1f);
        Engine.RunSeconds(2f);
        Assert.Equal(new[] { "first" }, fired);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnEventReachesEachOfItsListenersOnce()
    {
        NewProcess.Run(typeof(CoreServiceTests), nameof(Events));
    }

    static void Events()
    {
        List<string> heard = new List<string>();
        EventHandle a = args => heard.Add("a " + args[0]);
        EventHandle b = null;
        b = args => { heard.Add("b " + args[0]); EventManager.RemoveEvent(EventKey.OverTake, b); };
        EventHandle c = args => heard.Add("c " + args[0]);
        EventHandle other = args => heard.Add("other");

        EventManager.RegisterEvent(EventKey.OverTake, a);
        EventManager.RegisterEvent(EventKey.OverTake, b);
        EventManager.RegisterEvent(EventKey.OverTake, a);
        EventManager.RegisterEvent(EventKey.OverTake, c);
        EventManager.RegisterEvent(EventKey.TimeOver, other);

        // each listener of the event, in the order they came, a listener registered twice once; one that
        // leaves while the event runs still hears it, and not the next one
        EventManager.TriggerEvent(EventKey.OverTake, false, 1);
        Assert.Equal(new[] { "a 1", "b 1", "c 1" }, heard);
        heard.Clear();
        EventManager.RemoveEvent(EventKey.OverTake, c);
        EventManager.TriggerEvent(EventKey.OverTake, false, 2);
        Assert.Equal(new[] { "a 2" }, heard);
    }

    [Fact]
    public void AGirlsLevelGivesHerBonusesInTheRace()
    {
        NewProcess.Run(typeof(CoreServiceTests), nameof(GirlBonuses));
    }

    static void GirlBonuses()
    {
        // Lily (1001: coins, nitro chance, overtake), recruited, raised to level 3 and selected, as the girl
        // screen leaves the save; her level 3 is "20:11:20*2"
        PlayerObject player = RaceRuntimeTests.EnterRace(1002, () =>
        {
            GirlSave girls = Save.GetGirlData();
            girls.Own(1001);
            girls.Record(1001, 3, new[] { 3, 3, 3 }, false);
            girls.selected = 1001;
        });
        GirlAtbs bonus = GirlDispose.Instance.girlAtbs;
        Assert.Equal(20f, bonus.CoinAdd);
        Assert.Equal(11, bonus.NitrogenProb);
        Assert.Equal(0.2f, bonus.OverTake.OverTakeSpeed, 5);
        Assert.Equal(2f, bonus.OverTake.OverTakeTime);
        Assert.Equal(0f, bonus.ShieldTime);

        // an overtake's boost is faster and longer by her bonus (once the boost of the start is over)
        Assert.True(Boot.RunUntil(() => BuffManager.MyBuffList.Count == 0, 10));
        NPCObject passed = RaceRuntimeTests.NearestTrafficCar();
        OverTakeCar.NearCar(passed.NpcId);
        RaceRuntimeTests.Touch(player, passed.NpcModel.transform.Find(CarConst.OverTakeBox).GetComponent<BoxCollider>());
        Buff row = CsvTable<Buff>.GetRow(Config.OverTakeBuff);
        BuffBase boost = BuffManager.MyBuffList.Single(b => b.BuffId == Config.OverTakeBuff);
        Assert.Equal(float.Parse(row.Attribute.Split(';')[0].Split(':')[1]) * 1.2f, boost.BuffInfo.MaxSpeed, 3);
        Engine.RunSeconds(row.BuffTime + 1.5f);
        Assert.Contains(boost, BuffManager.MyBuffList);
        Engine.RunSeconds(1f);
        Assert.DoesNotContain(boost, BuffManager.MyBuffList);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>Boots to the hub, the opening race behind.</summary>
    static void EnterHub()
    {
        Boot.Start();
        Boot.EnterHub();
    }

    [Fact]
    public void AchievementsFinishWhenTheirProgressMeetsTheCondition()
    {
        NewProcess.Run(typeof(CoreServiceTests), nameof(Achievements));
    }

    static void Achievements()
    {
        EnterHub();
        AchBase coins = AchManager.AchDict[2];    // collect 500 coins of any kind
        AchBase cars = AchManager.AchDict[9];     // own 2 cars
        AchBase upgraded = AchManager.AchDict[11]; // a car upgraded to its top level
        Assert.Equal(500f, coins.Condition);
        Assert.Equal(1f, cars.Progress);

        // what races and the garage record: coins picked up, a second car bought, a car raised to the top
        AchDispose.GatProp(PropCanGat.SmallCoin, 300);
        AchDispose.GatProp(PropCanGat.BigCoin, 199);
        AchDispose.GatProp(PropCanGat.RanPropBox, 5);
        Save.GetCarData().Own(2);
        Save.GetCarData().Record(1, 5, true);

        // the achievements screen shows what they come to
        Boot.Tap(UIManager.GetUI<UIMain>().transform.Find("Left/Achievements"));
        Assert.Equal(499f, coins.Progress);
        Assert.False(Save.GetAchSaveData().GetAchInfo("2").IsFinished);
        Assert.Equal(2f, cars.Progress);
        Assert.True(Save.GetAchSaveData().GetAchInfo("9").IsFinished);
        Assert.Equal(upgraded.Condition, upgraded.Progress);
        Assert.True(Save.GetAchSaveData().GetAchInfo("11").IsFinished);
        AchDispose.GatProp(PropCanGat.PileCoin, 1);
        AchDispose.RefreshAchDict();
        Assert.Equal(500f, coins.Progress);
        Assert.True(Save.GetAchSaveData().GetAchInfo("2").IsFinished);
        Assert.Equal(3, AchDispose.GetRewardAchCount());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AGiftCodesSixteenBitCheckRejectsAnyChangedDigit()
    {
        NewProcess.Run(typeof(CoreServiceTests), nameof(GiftCodeCheck));
    }

    static void GiftCodeCheck()
    {
        EnterHub();
        Boot.Tap(UIManager.GetUI<UITop>().transform.Find("Main/Btn_KeFu").GetComponent<UIButton>());
        UIKeFuPopup popup = UIManager.GetUI<UIKeFuPopup>();
        Assert.True(popup.gameObject.activeInHierarchy);
        UIBulletin message = UIManager.GetUI<UIBulletin>();
        List<int> used = Save.GetGiftBagData().giftBagList;

        // a code of pack 7 as the game's generator makes it; its rule (first and last digit) places the pack
        // id, the appended number and the 16-bit check in the eight digits between
        string code = GiftBagManager.MakeGiveBagKey(7);
        int[] places = GiftKey.keyList[GiftBagManager.ToIntOf(code, 0, code.Length - 1)];
        foreach (int place in places)
        {
            int digit = Convert.ToInt32(code[place].ToString(), 16);
            popup.input.value = code.Substring(0, place) + GiftBagManager.ToFit0x((digit + 1) % 16, 1) + code.Substring(place + 1);
            Boot.Tap(popup.transform.Find("Btn_Get"));
            Assert.True(Boot.RunUntil(() => message.gameObject.activeInHierarchy, 1), "digit " + place);
            Assert.Equal(CsvTable<MainConfig>.GetRow((int)InfoPopType.WrongGiftCode).StrValue, message.contentLabel.text);
            WindowPop.instance.PopOut();
            Assert.True(Boot.RunUntil(() => !message.gameObject.activeInHierarchy, 1));
        }
        Assert.Empty(used);

        // the code itself passes, typed in small letters with a dash
        popup.input.value = code.Substring(0, 5).ToLower() + "-" + code.Substring(5);
        Boot.Tap(popup.transform.Find("Btn_Get"));
        Engine.RunSeconds(0.5f);
        Assert.Equal(new[] { 7 }, used);
        Assert.False(message.gameObject.activeInHierarchy);
        Assert.Empty(Engine.Exceptions);
    }
}
