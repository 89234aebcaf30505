using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Choosing a chapter and a level, and the preparation before a race (B1, B2).</summary>
public class RaceSetupTests
{
    static UIChapters EnterChapters()
    {
        FrontEndTests.StartInTheHub();
        UIChapters chapters = UIManager.GetUI<UIChapters>();
        FrontEndTests.Press(KeyCode.Return);
        Assert.True(Boot.RunUntil(() => chapters.InShowing() && !UIManager.GetUI<UIMain>().InShowing()));
        Engine.Run(15);
        return chapters;
    }

    static void PressLevel(UIChapters chapters, string path)
    {
        chapters.group.transform.Find(path).gameObject.SendMessage("OnPress", true);
        Engine.Step();
    }

    [Fact]
    public void TheChapterScreenPagesShowsALevelsGoalsAndContinuesToReadyOrIntoAStoryRace()
    {
        NewProcess.Run(typeof(FrontEndTests), nameof(FrontEndTests.LaterSave));
        NewProcess.Run(typeof(RaceSetupTests), nameof(ChooseALevel));
    }

    static void ChooseALevel()
    {
        UIChapters chapters = EnterChapters();
        UILevelDetail detail = chapters.detail;
        UILabel notice = Object.FindObjectOfType<UINotify>().transform.Find("Content").GetComponent<UILabel>();

        // the newest open level is chosen; a locked one says so and leaves the choice; the notice pops in at
        // its own place on screen, also with the UI root away from the world's origin
        Assert.Equal("1-3", detail.seqLabel.text);
        Transform root = GameObject.Find("UI Root").transform;
        root.position = new Vector3(500, 300, 0);
        PressLevel(chapters, "chapter0/3");
        Assert.Equal("关卡未解锁", notice.text);
        Assert.Equal("1-3", detail.seqLabel.text);
        Engine.Run(20);
        Assert.Equal(Vector3.zero, notice.transform.parent.localPosition);
        root.position = Vector3.zero;

        // an open level shows its goals, its best and its medal
        PressLevel(chapters, "chapter0/1");
        Assert.Equal("1-2", detail.seqLabel.text);
        Assert.Equal("超车赛", detail.raceLabel.text);
        Assert.Equal("到达终点前惊险超车3次", detail.introLabel.text);
        Assert.Equal("8次", detail.goldOption.text);
        Assert.Equal("3次", detail.copperOption.text);
        Assert.Equal("15次", detail.bestGradeLabel.text);
        Assert.Equal("Yinbei", chapters.group.transform.Find("chapter0/1/Unlock/Cup").GetComponent<UISprite>().spriteName);

        // the arrow pages to chapter 2, a short swipe stays there, a long one goes back to chapter 1
        Boot.Tap(chapters.right.transform);
        Engine.Run(60);
        Assert.Equal(-chapters.chapterWidth, chapters.dragObj.localPosition.x);
        Assert.True(chapters.left.activeSelf);
        Assert.False(chapters.right.activeSelf);
        EasyTouch.RaiseSwipeStart(new Gesture { position = new Vector2(100, 300) });
        EasyTouch.RaiseSwipe(new Gesture { position = new Vector2(200, 300), deltaPosition = new Vector2(100, 0), swipe = EasyTouch.SwipeType.Right });
        EasyTouch.RaiseSwipeEnd(new Gesture { position = new Vector2(200, 300), swipe = EasyTouch.SwipeType.Right });
        Engine.Run(60);
        Assert.Equal(-chapters.chapterWidth, chapters.dragObj.localPosition.x);
        EasyTouch.RaiseSwipeStart(new Gesture { position = new Vector2(100, 300) });
        EasyTouch.RaiseSwipe(new Gesture { position = new Vector2(400, 300), deltaPosition = new Vector2(300, 0), swipe = EasyTouch.SwipeType.Right });
        EasyTouch.RaiseSwipeEnd(new Gesture { position = new Vector2(400, 300), swipe = EasyTouch.SwipeType.Right });
        Engine.Run(60);
        Assert.Equal(0f, chapters.dragObj.localPosition.x);
        Assert.False(chapters.left.activeSelf);
        Assert.True(chapters.right.activeSelf);

        // Continue on a race level, chosen before paging to chapter 2: the preparation screen, for the chosen one
        PressLevel(chapters, "chapter0/1");
        Boot.Tap(chapters.right.transform);
        Engine.Run(60);
        UIReady ready = UIManager.GetUI<UIReady>();
        FrontEndTests.Press(KeyCode.Return);
        Assert.True(Boot.RunUntil(() => ready.InShowing() && !chapters.InShowing()));
        Assert.Equal(1002, RaceLevel.instance.id);
        Assert.Equal(0, RaceLevel.instance.chapter);
        Assert.Equal(0, Save.GetChapterData().playingChapter);
        Assert.Equal("1-2", ready.levelLabel.text);
        Engine.Run(15);
        FrontEndTests.TapBack();
        Assert.True(Boot.RunUntil(() => chapters.InShowing() && !ready.InShowing()));
        // back from chapter 2, where no level is open, the view is on the newest level again
        Assert.Equal(0f, chapters.dragObj.localPosition.x);
        Assert.Equal("1-3", detail.seqLabel.text);

        // Continue on a story level: straight into its race
        PressLevel(chapters, "chapter0/0");
        Assert.Equal("剧情", detail.raceLabel.text);
        FrontEndTests.Press(KeyCode.Return);
        Assert.False(chapters.InShowing());
        Assert.False(ready.InShowing());
        Assert.True(Boot.RunUntil(() => GKManager.CurGKId() == 1001));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelRowsThatGoBackToAFactionKeepEachFactionsChapters()
    {
        // the other faction's level between the chapters of the first
        string dir = Boot.CopyData();
        try
        {
            string file = Path.Combine(dir, "StreamingAssets", "Csv", "Level.csv");
            string[] rows = File.ReadAllLines(file);
            string other = rows[rows.Length - 1];
            System.Array.Copy(rows, 7, rows, 8, rows.Length - 8);
            rows[7] = other;
            File.WriteAllLines(file, rows);
            NewProcess.Run(typeof(RaceSetupTests), nameof(ChooseEachFaction));
        }
        finally
        {
            Boot.DropData(dir);
        }
    }

    static void ChooseEachFaction()
    {
        Boot.Start();
        Save.GetGKData().firstEnter = false;
        UIChapters chapters = GarageTests.Open<UIChapters>(Boot.EnterHub(), "Bottom/Play");
        Assert.Equal("城市飞驰", chapters.chapterNameLabel.text);
        Assert.True(chapters.right.activeSelf);
        Boot.Tap(chapters.choose.btn);
        Assert.Equal("狂派来袭", chapters.chapterNameLabel.text);
        Boot.Tap(chapters.choose.btn);
        Assert.Equal("城市飞驰", chapters.chapterNameLabel.text);
        Boot.Tap(chapters.right.transform);
        Engine.Run(60);
        Assert.Equal("荒野狂飙", chapters.chapterNameLabel.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ReadyBuysItemsVisitsTheUpgradeAndStartsTheRaceWithTheChosenCarAndGirl()
    {
        NewProcess.Run(typeof(FrontEndTests), nameof(FrontEndTests.LaterSave));
        NewProcess.Run(typeof(RaceSetupTests), nameof(Prepare));
    }

    static void Prepare()
    {
        EnterChapters();
        UIReady ready = UIManager.GetUI<UIReady>();
        FrontEndTests.Press(KeyCode.Return);
        Assert.True(Boot.RunUntil(() => ready.InShowing()));
        Engine.Run(15);
        Assert.Equal(1003, RaceLevel.instance.id);
        Assert.Equal("60", ready.playerSpeed.text);

        // an item for 20 diamonds, all the player has; the next finds too few and offers the quick top-up
        PackData pack = Save.GetPackData();
        PropItem missile = ready.transform.Find("Props/Center").GetChild(0).GetComponent<PropItem>();
        Assert.Equal(20, pack.DiamondCount);
        Boot.Tap(missile.buyBtn);
        Assert.Equal(0, pack.DiamondCount);
        Assert.Equal(4, pack.CommonProps["1001001"]);
        Assert.Equal("4", missile.transform.Find("Have/Value").GetComponent<UILabel>().text);
        UIQuickPayment quick = UIManager.GetUI<UIQuickPayment>();
        Boot.Tap(missile.buyBtn);
        Engine.Run(15);
        Assert.True(quick.InShowing());
        Assert.Equal(0, pack.DiamondCount);
        Assert.Equal(4, pack.CommonProps["1001001"]);
        Boot.Tap(quick.closeBtn);
        Engine.Run(15);
        Assert.False(quick.InShowing());

        // the upgrade screen, and its back returns here
        UICarUpgrade upgrade = UIManager.GetUI<UICarUpgrade>();
        Boot.Tap(ready.transform.Find("Right/UpgradeBtn"));
        Assert.True(Boot.RunUntil(() => upgrade.InShowing() && !ready.InShowing()));
        Engine.Run(15);
        FrontEndTests.TapBack();
        Assert.True(Boot.RunUntil(() => ready.InShowing() && !upgrade.InShowing()));
        Engine.Run(15);

        // car 2 in the carousel, and the race
        Boot.Tap(CarSwitch.instance.btnLayout.right);
        Engine.Run(40);
        Assert.Equal("70", ready.playerSpeed.text);
        FrontEndTests.Press(KeyCode.Return);
        Assert.Equal(2, Save.GetCarData().selected);
        Assert.Equal(2, PlayerInfo.carModelId);
        Assert.Equal(12, PlayerInfo.carTransormID);
        Assert.Equal(15, PlayerInfo.ack);
        Assert.Equal(70, PlayerInfo.maxSpeed);
        Assert.Equal(12, PlayerInfo.acc);
        Assert.Equal(45, PlayerInfo.cornerSpeed);
        Assert.Same(GirlDataLoader.instance.GetLevel(1001, 1).enhances, PlayerInfo.girlEnhance);
        Assert.True(Boot.RunUntil(() => GKManager.CurGKId() == 1003 && GirlDispose.Instance.girlAtbs.CoinAdd == 10));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnItemIsPaidInItsOwnCurrency()
    {
        PackData pack = new PackData { CoinCount = 100, DiamondCount = 10 };
        Assert.True(pack.BuyProp(1001002, 2, MoneyType.Coin, 60));
        Assert.Equal(40, pack.CoinCount);
        Assert.Equal(10, pack.DiamondCount);
        Assert.True(pack.BuyProp(1001002, 1, MoneyType.Diamond, 10));
        Assert.Equal(40, pack.CoinCount);
        Assert.Equal(0, pack.DiamondCount);
        Assert.Equal(3, pack.CommonProps["1001002"]);
    }

    [Fact]
    public void AGirlBonusCountsOnlyWhereTheGirlHasIt()
    {
        EnhanceField coins = new EnhanceField();
        coins.values[0] = 10;
        PlayerInfo.girlEnhance = null;
        Assert.Equal(5f, PlayerInfo.GetGirlValue((int)GirlAtbType.CoinAdd, 0, 5));
        PlayerInfo.girlEnhance = new System.Collections.Generic.Dictionary<int, EnhanceField> { { (int)GirlAtbType.CoinAdd, coins } };
        Assert.Equal(10f, PlayerInfo.GetGirlValue((int)GirlAtbType.CoinAdd));
        Assert.Equal(0f, PlayerInfo.GetGirlValue((int)EnhanceType.EngineState));
        Assert.Equal(0f, PlayerInfo.GetGirlValue((int)GirlAtbType.CoinAdd, 2));
        PlayerInfo.girlEnhance = null;
    }
}
