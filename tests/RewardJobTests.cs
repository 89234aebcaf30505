using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs G1-G3 from the hub: the daily sign-in, achievements and daily missions. Race stats are recorded
/// through AchDispose, as the race records them (NPC wrecks, overtakes, drift, levels passed).
/// </summary>
public class RewardJobTests
{
    // G1: the hub pops the sign-in up; its button gives the first day's reward once, and the day is saved
    [Fact]
    public void SignInGivesTheDaysRewardOnceADay()
    {
        NewProcess.Run(typeof(RewardJobTests), nameof(SignInFirstDay));
        NewProcess.Run(typeof(RewardJobTests), nameof(SignInSameDayAgain));
    }

    static void SignInFirstDay()
    {
        Boot.Start();
        Boot.EnterHub();
        UILogin login = UIManager.GetUI<UILogin>();
        Assert.True(login.InShowing());
        Transform firstDay = login.signReward.group.GetChild(0);
        Assert.False(firstDay.Find("Ok").gameObject.activeSelf);

        Transform get = login.transform.Find("Btn_Get");
        Boot.Tap(get);
        Assert.Equal(1000 + 500, Save.GetPackData().CoinCount);
        Assert.Equal(1, Save.GetLoginData().signDays);
        Assert.Equal(DateTime.Now.ToShortDateString(), Save.GetLoginData().lastQuit);
        Assert.True(firstDay.Find("Ok").gameObject.activeSelf);
        Assert.True(UIManager.GetUI<UISinglePopup>().InShowing());

        Boot.Tap(get);
        Assert.Equal(1500, Save.GetPackData().CoinCount);
        Assert.Equal(1, Save.GetLoginData().signDays);
        Assert.Empty(Engine.Exceptions);
    }

    static void SignInSameDayAgain()
    {
        Boot.Start(false);
        UIMain hub = Boot.EnterHub();
        UILogin login = UIManager.GetUI<UILogin>();
        Assert.False(login.InShowing());
        Assert.Equal(1500, Save.GetPackData().CoinCount);

        Boot.Tap(hub.transform.Find("Left/Login"));
        Assert.True(login.InShowing());
        Assert.Equal("关 闭", login.btnContent.text);
        Boot.Tap(login.transform.Find("Btn_Get"));
        Engine.RunSeconds(1);
        Assert.Equal(1500, Save.GetPackData().CoinCount);
        Assert.Equal(1, Save.GetLoginData().signDays);
        Assert.False(login.InShowing());
        Assert.Empty(Engine.Exceptions);
    }

    // G1: with VIP (bonus x1.5) a VIP day's reward is raised by half, a day without the VIP mark is not
    [Fact]
    public void SignInRaisesOnlyVipDaysForAVip()
    {
        NewProcess.Run(typeof(RewardJobTests), nameof(SignInVipDay));
        NewProcess.Run(typeof(RewardJobTests), nameof(SignInPlainDay));
    }

    static void SignInVipDay()
    {
        Boot.Start();
        Save.GetLoginData().signDays = 3;
        Save.GetPackData().vipLevel = 1;
        Boot.EnterHub();
        Boot.Tap(UIManager.GetUI<UILogin>().transform.Find("Btn_Get"));
        Assert.Equal(1000 + 1500, Save.GetPackData().CoinCount);
        Assert.Equal(4, Save.GetLoginData().signDays);

        // a day later
        Save.GetLoginData().lastQuit = DateTime.Now.AddDays(-1).ToShortDateString();
        Save.SaveData();
    }

    static void SignInPlainDay()
    {
        Boot.Start(false);
        Boot.EnterHub();
        int items = Save.GetPackData().CommonProps["1001002"];
        Boot.Tap(UIManager.GetUI<UILogin>().transform.Find("Btn_Get"));
        Assert.Equal(items + 2, Save.GetPackData().CommonProps["1001002"]);
        Assert.Equal(5, Save.GetLoginData().signDays);
        Assert.Empty(Engine.Exceptions);
    }

    // G2: race stats reach three achievements; one is claimed from its row, the rest all at once by
    // currency; each reward is given once and the hub's count follows
    [Fact]
    public void AchievementsReachedInRacesAreClaimedOnce()
    {
        NewProcess.Run(typeof(RewardJobTests), nameof(ClaimAchievements));
    }

    static void ClaimAchievements()
    {
        Boot.Start();
        for (int i = 1; i <= 20; i++) AchDispose.OverTake(i);
        for (int i = 0; i < 10; i++) AchDispose.DesCar((CarType)1, 1);
        foreach (int level in new[] { 1001, 1002, 1003, 1004, 1005 })
        {
            AchDispose.RefreshMacthAch(level, GKManager.GetGKObject(level).gkType);
        }
        UIMain hub = Boot.EnterHub();
        PackData pack = Save.GetPackData();

        Boot.Tap(hub.transform.Find("Left/Achievements"));
        AchUIMgr achievements = UIManager.GetUI<AchUIMgr>();
        Engine.RunSeconds(1);
        Assert.True(achievements.InShowing());
        Assert.Equal("3", hub.achFValue.text);
        Assert.EndsWith("3/12", achievements.ProLabel.text);

        // the reached ones come first: destroy 10 cars (500 coins), overtake 20 (500 coins), pass 5 levels (10 diamonds)
        AchItem first = achievements.achMove.AchItemComp[0];
        Assert.Equal(1, first.AchId);
        Boot.Tap(first.GetRewardBtn);
        Assert.Equal(1000 + 500, pack.CoinCount);
        Assert.True(Save.GetAchSaveData().AchInfoDict["1"].IsGeted);
        Assert.Equal("2", hub.achFValue.text);
        Assert.EndsWith("3/12", achievements.ProLabel.text); // a claimed achievement stays complete

        Boot.Tap(achievements.CoinBtn);
        Assert.Equal(1500 + 500, pack.CoinCount);
        Assert.Equal("1", hub.achFValue.text);
        Boot.Tap(achievements.DiamondBtn);
        Assert.Equal(20 + 10, pack.DiamondCount);
        Assert.Equal("0", hub.achFValue.text);

        Boot.Tap(achievements.CoinBtn);
        Boot.Tap(achievements.DiamondBtn);
        Engine.RunSeconds(1);
        foreach (AchItem row in achievements.achMove.AchItemComp)
        {
            Boot.Tap(row.GetRewardBtn);
        }
        Assert.Equal(2000, pack.CoinCount);
        Assert.Equal(30, pack.DiamondCount);
        Assert.EndsWith("3/12", achievements.ProLabel.text);
        Assert.Empty(Engine.Exceptions);
    }

    // G2: claiming all at once reaches the last achievement of the table
    [Fact]
    public void ClaimAllTakesTheTablesLastAchievement()
    {
        NewProcess.Run(typeof(RewardJobTests), nameof(ClaimLastAchievement));
    }

    static void ClaimLastAchievement()
    {
        Boot.Start();
        Save.GetGirlData().maxAchieves = 5; // girls raised to their top five times: the last achievement, 30 diamonds
        UIMain hub = Boot.EnterHub();
        Boot.Tap(hub.transform.Find("Left/Achievements"));
        Engine.RunSeconds(1);
        Assert.Equal("1", hub.achFValue.text);
        Boot.Tap(UIManager.GetUI<AchUIMgr>().DiamondBtn);
        Assert.Equal(20 + 30, Save.GetPackData().DiamondCount);
        Assert.Equal("0", hub.achFValue.text);
    }

    static Dictionary<string, int> MissionIds()
    {
        Dictionary<string, int> ids = new Dictionary<string, int>();
        foreach (KeyValuePair<string, MissionItemData> slot in Save.GetMissionData().FinishDict)
        {
            ids[slot.Key] = slot.Value.missionId;
        }
        return ids;
    }

    static string SlotOf(MissionType type)
    {
        foreach (KeyValuePair<string, int> slot in MissionIds())
        {
            if (CsvTable<Mission>.GetRow(slot.Value).Type == (int)type) return slot.Key;
        }
        return null;
    }

    static void AssertThreeMissionsOfOtherTypes()
    {
        HashSet<int> types = new HashSet<int>();
        foreach (int id in MissionIds().Values)
        {
            types.Add(CsvTable<Mission>.GetRow(id).Type);
        }
        Assert.Equal(3, types.Count);
    }

    // G3: three missions of the day; a race's wrecks finish one, its reward is claimed once, and after the
    // daily refresh time the next start brings new missions in place of the finished and the untouched one
    [Fact]
    public void DailyMissionsProgressInRacesAndRenewAfterTheRefreshTime()
    {
        NewProcess.Run(typeof(RewardJobTests), nameof(ClaimMission));
        NewProcess.Run(typeof(RewardJobTests), nameof(ClaimedOnTheNextStart));
        NewProcess.Run(typeof(RewardJobTests), nameof(MissionsOfTheNextDay));
    }

    static void ClaimMission()
    {
        Boot.Start();
        AssertThreeMissionsOfOtherTypes();
        string destroy = SlotOf(MissionType.DestroyCar);
        string drift = SlotOf(MissionType.Drift);
        for (int i = 0; i < 5; i++) AchDispose.DesCar((CarType)1, 1);
        AchDispose.DriftDis(4);
        UIMain hub = Boot.EnterHub();
        Assert.Equal("1", hub.missFValue.text);

        Boot.Tap(hub.transform.Find("Left/Mission"));
        MissionUIMgr ui = UIManager.GetUI<MissionUIMgr>();
        Engine.RunSeconds(1);
        Dictionary<string, MissionItem> items = new Dictionary<string, MissionItem>();
        foreach (MissionItem item in ui.UIGridCompent.GetComponentsInChildren<MissionItem>())
        {
            items[item.ItemId.ToString()] = item;
        }
        Assert.Equal("5/5", items[destroy].ProgressLabel.text);
        Assert.Equal("4/10", items[drift].ProgressLabel.text);

        Boot.Tap(ui.GetRewardBtn);
        Assert.Equal(1000 + 500, Save.GetPackData().CoinCount);
        Assert.True(Save.GetMissionData().FinishDict[destroy].finish);
        Assert.True(items[destroy].FinishLabel.gameObject.activeSelf);
        Assert.Equal("0", hub.missFValue.text);
        Boot.Tap(ui.GetRewardBtn);
        Assert.Equal(1500, Save.GetPackData().CoinCount);
        Assert.Empty(Engine.Exceptions);
    }

    static void ClaimedOnTheNextStart()
    {
        // the claim was saved with the mission marked: claimed, paid once
        Boot.Start(false);
        Assert.True(Save.GetMissionData().FinishDict[SlotOf(MissionType.DestroyCar)].finish);
        Assert.Equal("0", Boot.EnterHub().missFValue.text);
        Assert.Equal(1500, Save.GetPackData().CoinCount);

        // a day later: the stamp is 12:00 of today, two days back stand a whole refresh past at any hour
        Save.GetMissionData().DateTime = Save.GetMissionData().DateTime.AddDays(-2);
        Save.SaveData();
    }

    static void MissionsOfTheNextDay()
    {
        Boot.Start(false);
        Dictionary<string, int> today = MissionIds();
        AssertThreeMissionsOfOtherTypes();
        string drift = SlotOf(MissionType.Drift);
        Assert.NotNull(drift);
        Assert.Equal(4, MissionManager.Instance.MissionDict[today[drift]].Progress);
        foreach (KeyValuePair<string, int> slot in today)
        {
            Assert.False(Save.GetMissionData().FinishDict[slot.Key].finish);
            if (slot.Key != drift)
            {
                Assert.NotEqual(MissionType.DestroyCar, (MissionType)CsvTable<Mission>.GetRow(slot.Value).Type);
                Assert.Equal(0, MissionManager.Instance.MissionDict[slot.Value].Progress);
            }
        }
        Assert.Equal(1500, Save.GetPackData().CoinCount);
    }

    // G3: a start on the day of the last refresh renews the missions at the next refresh time, not before
    [Fact]
    public void MissionsRenewAtTheRefreshTimeWhileTheGameRuns()
    {
        NewProcess.Run(typeof(RewardJobTests), nameof(RefreshTimeInAMinute));
        NewProcess.Run(typeof(RewardJobTests), nameof(RenewAtTheRefreshTime));
    }

    static void RefreshTimeInAMinute()
    {
        Boot.Start();
        Save.GetMissionData().DateTime = DateTime.Now.AddDays(-1).AddSeconds(60);
        Save.SaveData();
    }

    static void RenewAtTheRefreshTime()
    {
        Boot.Start(false);
        Dictionary<string, int> before = MissionIds();
        Engine.RunSeconds(20);
        Assert.Equal(before, MissionIds());
        Engine.RunSeconds(50);
        foreach (KeyValuePair<string, int> slot in MissionIds())
        {
            Assert.NotEqual(before[slot.Key], slot.Value);
        }
        AssertThreeMissionsOfOtherTypes();
        Assert.Empty(Engine.Exceptions);
    }
}
