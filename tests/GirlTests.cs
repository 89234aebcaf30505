using UnityEngine;
using Xunit;

/// <summary>The girls: recruit, upgrade and select one, her unlock notice (E1), and the girl in the race (E2).</summary>
public class GirlTests
{
    [Fact]
    public void E1_RecruitUpgradeAndSelectGirls()
    {
        NewProcess.Run(typeof(GirlTests), nameof(RecruitUpgradeSelect));
        NewProcess.Run(typeof(GirlTests), nameof(GirlsAreKept));
    }

    static void RecruitUpgradeSelect()
    {
        UIMain hub = GarageTests.ToHub();
        GirlSave girls = Save.GetGirlData();
        PackData pack = Save.GetPackData();
        girls.unlock.Now(1002);
        UIGirl screen = GarageTests.Open<UIGirl>(hub, "Bottom/Girls");
        Assert.Equal("莉莉", screen.nameLabel.text);
        Assert.True(screen.btnRecruit.gameObject.activeInHierarchy);

        // the first girl costs nothing: recruited, she is selected
        Boot.Tap(screen.btnRecruit);
        Assert.NotNull(girls.FindOwn(1001));
        Assert.Equal(1001, girls.selected);
        Assert.True(screen.btnUpgrade.gameObject.activeInHierarchy);

        Boot.Tap(screen.btnUpgrade);
        Assert.Equal(2, girls.FindOwn(1001).lv);
        Assert.Equal("2", screen.lvLabel.text);
        Assert.Equal(200, pack.CoinCount);

        // the second is sold through her store item, for 200 diamonds: 20 are too few
        Boot.Tap(screen.transform.Find("GirlSwitch/Right"));
        Engine.RunSeconds(2);
        Assert.Equal("罗丝", screen.nameLabel.text);
        Boot.Tap(screen.btnRecruit);
        Assert.True(GarageTests.TopUpShown());
        Assert.Null(girls.FindOwn(1002));
        GarageTests.CloseTopUp();

        pack.Earn(MoneyType.Diamond, 180);
        Boot.Tap(screen.btnRecruit);
        Assert.NotNull(girls.FindOwn(1002));
        Assert.Equal(1002, girls.selected);
        Assert.Equal(0, pack.DiamondCount);
        Boot.Tap(UIManager.GetUI<UISinglePopup>().closeBtn);

        Boot.Tap(screen.transform.Find("GirlSwitch/Left"));
        Engine.RunSeconds(2);
        Assert.Equal("莉莉", screen.nameLabel.text);
        Boot.Tap(screen.btnSelect);
        Assert.Equal(1001, girls.selected);

        Boot.Tap(UIManager.GetUI<UITop>().transform.Find("Normal/Btn_Back"));
        Assert.True(Boot.RunUntil(() => hub.InShowing()));
        Assert.Empty(Engine.Exceptions);
    }

    static void GirlsAreKept()
    {
        Boot.Start(false);
        GirlSave girls = Save.GetGirlData();
        Assert.Equal(2, girls.FindOwn(1001).lv);
        Assert.NotNull(girls.FindOwn(1002));
        Assert.Equal(1001, girls.selected);
    }

    [Fact]
    public void E1_ALockedGirlsNameIsHidden()
    {
        NewProcess.Run(typeof(GirlTests), nameof(LockedGirlName));
    }

    static void LockedGirlName()
    {
        UIMain hub = GarageTests.ToHub();
        UIGirl screen = GarageTests.Open<UIGirl>(hub, "Bottom/Girls");
        Boot.Tap(screen.transform.Find("GirlSwitch/Right"));
        Engine.RunSeconds(2);
        Assert.True(screen.lockSign.activeSelf);
        Assert.Equal("****", screen.nameLabel.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E1_AGirlsPropertiesKeepTheirOwnLevels()
    {
        NewProcess.Run(typeof(GirlTests), nameof(UnevenProperties));
    }

    static void UnevenProperties()
    {
        UIMain hub = GarageTests.ToHub();
        GirlSave girls = Save.GetGirlData();
        girls.Own(1001);
        girls.Record(1001, 2, new[] { 2, 1, 2 }, false);
        girls.selected = 1001;
        Save.GetPackData().Earn(MoneyType.Coin, 1600);
        UIGirl screen = GarageTests.Open<UIGirl>(hub, "Bottom/Girls");
        Assert.Equal(new[] { 2, 1, 2 }, System.Array.ConvertAll(screen.properties, p => p.lv));

        // the next level raises each of them by one
        Boot.Tap(screen.btnUpgrade);
        Assert.Equal(3, girls.FindOwn(1001).lv);
        Assert.Equal(new[] { 3, 2, 3 }, girls.FindOwn(1001).propertyLvs);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E1_AGirlLevelForRealMoneyIsGainedOnlyWhenPaid()
    {
        NewProcess.Run(typeof(GirlTests), nameof(UpgradeForRealMoney));
    }

    static void UpgradeForRealMoney()
    {
        UIMain hub = GarageTests.ToHub();
        GirlSave girls = Save.GetGirlData();
        girls.unlock.Now(1002);
        girls.Own(1002);
        girls.Record(1002, 4, new[] { 4, 4, 4 }, false);
        girls.selected = 1002;
        UIGirl screen = GarageTests.Open<UIGirl>(hub, "Bottom/Girls");
        Assert.Equal(MoneyType.RMB, screen.cost.type);

        Boot.Tap(screen.btnUpgrade);
        Assert.Equal(4, girls.FindOwn(1002).lv);

        Pay.AnswerNextPaid();
        Boot.Tap(screen.btnUpgrade);
        Assert.Equal(5, girls.FindOwn(1002).lv);
        Assert.False(screen.btnUpgrade.gameObject.activeInHierarchy);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E1_AGirlsUnlockIsNoticedAfterTheLevelThatUnlocksHer()
    {
        NewProcess.Run(typeof(GirlTests), nameof(UnlockNotice));
    }

    static void UnlockNotice()
    {
        UIMain hub = GarageTests.ToHub();
        UIChapters chapters = GarageTests.Open<UIChapters>(hub, "Bottom/Play");

        // the icon of the level that unlocks her carries her head and her lines
        UILevel unlocking = null;
        foreach (UILevel level in chapters.GetComponentsInChildren<UILevel>(true))
        {
            GirlTalk[] talks = level.GetComponentsInChildren<GirlTalk>(true);
            if (level.id == 1004)
            {
                unlocking = level;
                Assert.Equal(CsvTable<UnlockGirl>.GetRow(1002).Talk, Assert.Single(talks).m_Talk);
            }
            else
            {
                Assert.Empty(talks);
            }
        }

        // its first clear, as the result of the race records it
        RaceLevel.instance.Record(chapters.detail, unlocking, 0);
        Assert.True(RaceLevel.instance.RefreshCupsAndUnlockGoods(GKRewardLevel.copper));
        Assert.True(Save.GetGirlData().unlock.Check(1002));

        Boot.Tap(UIManager.GetUI<UITop>().transform.Find("Normal/Btn_Back"));
        Assert.True(Boot.RunUntil(() => hub.InShowing()));
        Engine.RunSeconds(1);
        GarageTests.Open<UIChapters>(hub, "Bottom/Play");
        UIGirlMgr notice = UIManager.GetUI<UIGirlMgr>();
        Assert.True(notice.gameObject.activeInHierarchy);
        Assert.Contains("罗丝", notice.NameLabel.text);

        EasyTouch.RaiseSimpleTap(new Gesture());
        Engine.RunSeconds(1);
        Assert.False(notice.gameObject.activeInHierarchy);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E2_TheSelectedGirlSpeaksAndGivesHerBonusesInTheRace()
    {
        NewProcess.Run(typeof(GarageTests), nameof(GarageTests.SaveAfterTheFailureHint));
        NewProcess.Run(typeof(GirlTests), nameof(GirlInTheRace));
    }

    static void GirlInTheRace()
    {
        UIMain hub = GarageTests.ToHub(false);
        GirlSave girls = Save.GetGirlData();
        girls.Own(1001);
        girls.Record(1001, 2, new[] { 2, 2, 2 }, false);
        girls.selected = 1001;
        UIReady ready = GarageTests.ToReady(hub, 1002);
        Assert.Equal(new[] { "金币收益+15%", "道具箱出氮气几率+8%", "超车加速+15%，持续1秒" },
            System.Array.ConvertAll(ready.headPart.properties, p => p.text));

        Boot.Tap(ready.transform.Find("Right/BeginRaceBtn"));
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UIGame>().InShowing()));
        // her bubble is hidden until she speaks
        GirlVoicePop bubble = GirlVoiceControl.instance.pop;
        Assert.False(bubble.group.activeSelf);

        // the right-hand layout (the settings' first): the item button bottom right, the speed bottom left
        HandChange hands = UIManager.GetUI<UIGame>().handChange;
        Assert.Equal(hands.anchorR.position, hands.items[2].transform.position);
        Assert.Equal(hands.anchorL.position, hands.speedGroup.position);
        Assert.True(hands.items[2].transform.position.x > hands.speedGroup.position.x);

        // her level-2 bonuses: coins +15%, nitro from chests +8%, overtake boost +15% for 1 s more
        GirlAtbs bonuses = GirlDispose.Instance.girlAtbs;
        Assert.Equal(15, bonuses.CoinAdd);
        Assert.Equal(8, bonuses.NitrogenProb);
        Assert.Equal(0.15f, bonuses.OverTake.OverTakeSpeed, 3);
        Assert.Equal(1, bonuses.OverTake.OverTakeTime);

        // the nitro of the start makes her speak; her bubble shows a few seconds, then the next line can come
        Assert.True(Boot.RunUntil(() => bubble.msg.text == "氮气加速！", 10));
        Assert.True(Boot.RunUntil(() => bubble.group.activeSelf, 1));
        Assert.True(Boot.RunUntil(() => !bubble.group.activeSelf, 5));

        // a pass starts the overtake boost, which lasts its 2 s and her 1 s more, and she speaks of it
        EventManager.TriggerEvent(EventKey.OverTake, false, 1);
        Assert.Equal("漂亮的超车！", bubble.msg.text);
        BuffBase boost = BuffManager.MyBuffList.Find(b => b.BuffId == Config.OverTakeBuff);
        Assert.NotNull(boost);
        Engine.RunSeconds(2.5f);
        Assert.Contains(boost, BuffManager.MyBuffList);
        Engine.RunSeconds(1);
        Assert.DoesNotContain(boost, BuffManager.MyBuffList);
        Assert.Empty(Engine.Exceptions);
    }
}
