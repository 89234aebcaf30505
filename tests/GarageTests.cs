using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The garage: buying (D1), upgrading (D2) and choosing (D3) a car, from the hub's buttons.</summary>
public class GarageTests
{
    /// <summary>A start past the opening race, up to the hub.</summary>
    internal static UIMain ToHub(bool freshSave = true)
    {
        Boot.Start(freshSave);
        return Boot.EnterHub();
    }

    /// <summary>Taps a hub button and waits for the screen it opens.</summary>
    internal static T Open<T>(UIMain hub, string button) where T : UIBase
    {
        Boot.Tap(hub.transform.Find(button));
        T screen = UIManager.GetUI<T>();
        Assert.True(Boot.RunUntil(() => screen.InShowing()));
        Engine.RunSeconds(1);
        return screen;
    }

    /// <summary>A save past the opening race whose hint after a failed race has been read.</summary>
    internal static void SaveAfterTheFailureHint()
    {
        Boot.Start();
        Save.GetGKData().firstEnter = false;
        Save.GetStoryData().CloseStory(3);
        Save.SaveData();
    }

    /// <summary>From the hub's play button through the chapter screen (the level's icon, continue) to its preparation.</summary>
    internal static UIReady ToReady(UIMain hub, int levelId)
    {
        GKManager.SetGKActive(levelId);
        UIChapters chapters = Open<UIChapters>(hub, "Bottom/Play");
        foreach (UILevel level in chapters.GetComponentsInChildren<UILevel>(true))
        {
            if (level.id == levelId) level.gameObject.SendMessage("OnPress", true);
        }
        Engine.Step();
        Boot.Tap(chapters.transform.Find("Bottom/Continue"));
        UIReady ready = UIManager.GetUI<UIReady>();
        Assert.True(Boot.RunUntil(() => ready.InShowing()));
        Engine.RunSeconds(1);
        return ready;
    }

    /// <summary>The race started from the preparation, past its countdown.</summary>
    internal static void StartRace(UIReady ready)
    {
        Boot.Tap(ready.transform.Find("Right/BeginRaceBtn"));
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UIGame>().InShowing()));
        Engine.RunSeconds(4);
    }

    /// <summary>The race's end at the finish line (the finish prop's contact calls GKStop(false)), up to the failed result.</summary>
    internal static void FinishAndFail()
    {
        GKManager.GKStop(false);
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UISettleFail>().InShowing()));
        Engine.RunSeconds(3);
    }

    internal static bool TopUpShown()
    {
        return UIManager.GetUI<UIQuickPayment>().gameObject.activeInHierarchy;
    }

    internal static void CloseTopUp()
    {
        Boot.Tap(UIManager.GetUI<UIQuickPayment>().closeBtn);
        Engine.RunSeconds(1);
        Assert.False(TopUpShown());
    }

    [Fact]
    public void D1_BuyACarWithCoins()
    {
        NewProcess.Run(typeof(GarageTests), nameof(BuyACarWithCoins));
    }

    static void BuyACarWithCoins()
    {
        UIMain hub = ToHub();
        CarSave cars = Save.GetCarData();
        PackData pack = Save.GetPackData();
        cars.unlock.Now(2);
        UICarPurchase screen = Open<UICarPurchase>(hub, "Bottom/BuyCar");
        Assert.False(screen.sell.buyBtn.activeInHierarchy);

        Boot.Tap(CarSwitch.instance.btnLayout.right);
        Engine.RunSeconds(2);
        Assert.True(screen.sell.buyBtn.activeInHierarchy);
        Assert.Equal(2400, screen.sell.discount.count);

        // 1000 coins are too few: the top-up opens and nothing is bought
        Boot.Tap(screen.sell.buyBtn.transform);
        Assert.True(TopUpShown());
        Assert.False(cars.IsOwn(2));
        Assert.Equal(1000, pack.CoinCount);
        CloseTopUp();

        pack.Earn(MoneyType.Coin, 2000);
        Boot.Tap(screen.sell.buyBtn.transform);
        Assert.True(cars.IsOwn(2));
        Assert.Equal(600, pack.CoinCount);
        Assert.False(screen.sell.buyBtn.activeInHierarchy);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void D1_ACarSoldThroughTheStoreIsBoughtOnlyWhenPaid()
    {
        NewProcess.Run(typeof(GarageTests), nameof(CarThroughTheStore));
    }

    static void CarThroughTheStore()
    {
        UIMain hub = ToHub();
        CarSave cars = Save.GetCarData();
        UICarPurchase screen = Open<UICarPurchase>(hub, "Bottom/BuyCar");

        // the third car is locked until its level is cleared: its lock is shown, no buy button
        Boot.Tap(CarSwitch.instance.btnLayout.left);
        Engine.RunSeconds(2);
        Assert.False(screen.sell.buyBtn.activeInHierarchy);
        Assert.Equal(UnlockSearch.instance.car.GetInfo(3), screen.sell.bottomInfo.text);

        cars.unlock.Now(3);
        Boot.Tap(CarSwitch.instance.btnLayout.right);
        Engine.RunSeconds(2);
        Boot.Tap(CarSwitch.instance.btnLayout.left);
        Engine.RunSeconds(2);
        Assert.True(screen.sell.buyBtn.activeInHierarchy);

        // its store item costs real money: billing answers unpaid, the car stays unbought
        Boot.Tap(screen.sell.buyBtn.transform);
        Assert.False(cars.IsOwn(3));
        Assert.True(screen.sell.buyBtn.activeInHierarchy);

        Pay.AnswerNextPaid();
        Boot.Tap(screen.sell.buyBtn.transform);
        Assert.True(cars.IsOwn(3));
        Assert.False(screen.sell.buyBtn.activeInHierarchy);
        Assert.True(Save.GetStoreData().purchasedNonCosums.ContainsKey("9"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void D2_UpgradeACarOneLevelThenToTheMaxAndTheSaveKeepsIt()
    {
        NewProcess.Run(typeof(GarageTests), nameof(UpgradeACar));
        NewProcess.Run(typeof(GarageTests), nameof(UpgradeIsKept));
    }

    static void UpgradeACar()
    {
        UIMain hub = ToHub();
        PackData pack = Save.GetPackData();
        UICarUpgrade screen = Open<UICarUpgrade>(hub, "Bottom/Upgrade");
        Assert.Equal("1", screen.upgrade.lvLabel.text);
        Assert.Equal(500, screen.upgrade.cost.count);

        Boot.Tap(screen.upgrade.btnOneLevel.transform);
        Assert.Equal(2, Save.GetCarData().FindOwn(1).lv);
        Assert.Equal(500, pack.CoinCount);

        // the rest, 1000 and 2000 coins (30 diamonds) and 20 diamonds, for diamonds at once
        Boot.Tap(screen.upgrade.btnMax.transform);
        MaxUpgradePopup popup = UIManager.GetUI<MaxUpgradePopup>();
        Assert.True(popup.gameObject.activeInHierarchy);
        Assert.Equal(MoneyType.Diamond, popup.cost.type);
        Assert.Equal(50, popup.cost.count);
        // from the level just reached: top speed 65 of 80
        Assert.Equal("65", popup.speed.transform.Find("Cur").GetComponent<UILabel>().text);

        Boot.Tap(popup.transform.Find("Btn_Yes"));
        Assert.True(TopUpShown());
        Assert.Equal(2, Save.GetCarData().FindOwn(1).lv);
        CloseTopUp();

        pack.Earn(MoneyType.Diamond, 30);
        Boot.Tap(popup.transform.Find("Btn_Yes"));
        Engine.RunSeconds(1);
        Assert.False(popup.gameObject.activeInHierarchy);
        Assert.Equal(5, Save.GetCarData().FindOwn(1).lv);
        Assert.Equal(0, pack.DiamondCount);
        Assert.Equal("5", screen.upgrade.lvLabel.text);
        Assert.False(screen.upgrade.btnOneLevel.activeInHierarchy);

        Boot.Tap(UIManager.GetUI<UITop>().transform.Find("Normal/Btn_Back"));
        Assert.True(Boot.RunUntil(() => hub.InShowing()));
        Assert.Empty(Engine.Exceptions);
    }

    static void UpgradeIsKept()
    {
        Boot.Start(false);
        Assert.Equal(5, Save.GetCarData().FindOwn(1).lv);
        Assert.Equal(1, Save.GetCarData().maxAchieves);
    }

    [Fact]
    public void D2_ALevelForRealMoneyIsGainedOnlyWhenPaid()
    {
        NewProcess.Run(typeof(GarageTests), nameof(UpgradeForRealMoney));
    }

    static void UpgradeForRealMoney()
    {
        UIMain hub = ToHub();
        CarSave cars = Save.GetCarData();
        cars.Own(3);
        cars.Record(3, 4, false);
        UICarUpgrade screen = Open<UICarUpgrade>(hub, "Bottom/Upgrade");
        Boot.Tap(CarSwitch.instance.btnLayout.right);
        Engine.RunSeconds(2);
        Assert.Equal(MoneyType.RMB, screen.upgrade.cost.type);

        Boot.Tap(screen.upgrade.btnOneLevel.transform);
        Assert.Equal(4, cars.FindOwn(3).lv);

        Pay.AnswerNextPaid();
        Boot.Tap(screen.upgrade.btnOneLevel.transform);
        Assert.Equal(5, cars.FindOwn(3).lv);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void D3_TheCarLeftOnScreenIsSelected()
    {
        NewProcess.Run(typeof(GarageTests), nameof(SwitchAndSelect));
    }

    static void SwitchAndSelect()
    {
        UIMain hub = ToHub();
        CarSave cars = Save.GetCarData();
        cars.Own(2);
        CarSwitch carousel = CarSwitch.instance;
        Assert.Equal("Car_Red(Clone)", carousel.carShow.car.name);

        Boot.Tap(carousel.btnLayout.right);
        Engine.RunSeconds(2);
        Transform car = carousel.carShow.car;
        Assert.Equal("Car_Blue(Clone)", car.name);

        // on show the car turns into its robot
        GameObject robot = car.Find("Robot_Blue(Clone)").gameObject;
        Assert.False(robot.activeSelf);
        Engine.RunSeconds(2);
        Assert.True(robot.activeSelf);

        // a drag on the car turns it by hand
        float before = car.eulerAngles.y;
        EasyTouch.RaiseDragStart(new Gesture { pickObject = car.gameObject });
        EasyTouch.RaiseDrag(new Gesture { pickObject = car.gameObject, deltaPosition = new Vector2(30, 0) });
        Assert.NotEqual(before, car.eulerAngles.y, 1);
        EasyTouch.RaiseDragEnd(new Gesture { pickObject = car.gameObject });

        // a page dot a car: all three in the hub, the two owned in the upgrade
        Func<int> dots = () => carousel.navi.dotGroup.GetComponentsInChildren<UISprite>(true).Count(d => d.gameObject.activeSelf && d.spriteName == "DianNvlang_up");
        Assert.Equal(3, dots());
        UICarUpgrade upgrade = Open<UICarUpgrade>(hub, "Bottom/Upgrade");
        Assert.Equal(2, cars.selected);
        Assert.Equal("Car_Blue(Clone)", carousel.carShow.car.name);
        Assert.Equal(2, dots());

        Boot.Tap(carousel.btnLayout.left);
        Engine.RunSeconds(2);
        Boot.Tap(UIManager.GetUI<UITop>().transform.Find("Normal/Btn_Back"));
        Assert.True(Boot.RunUntil(() => hub.InShowing()));
        Engine.RunSeconds(1);
        Assert.Equal(1, cars.selected);
        Assert.Equal(3, dots());

        // a car not owned is shown but not selected
        Boot.Tap(carousel.btnLayout.right);
        Engine.RunSeconds(2);
        Assert.Equal("Car_Bee(Clone)", carousel.carShow.car.name);
        Open<UICarUpgrade>(hub, "Bottom/Upgrade");
        Assert.Equal(1, cars.selected);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void D4_AfterFailuresATrialCarIsLentThenOfferedForSale()
    {
        NewProcess.Run(typeof(GarageTests), nameof(SaveAfterTheFailureHint));
        NewProcess.Run(typeof(GarageTests), nameof(TrialAndSale));
    }

    static void TrialAndSale()
    {
        UIMain hub = ToHub(false);
        CarSave cars = Save.GetCarData();
        PackData pack = Save.GetPackData();
        UIReady ready = ToReady(hub, 1002);
        UITrialPopup trial = UIManager.GetUI<UITrialPopup>();

        StartRace(ready);
        FinishAndFail();
        Assert.False(trial.gameObject.activeInHierarchy);

        // a retry counts the same level again: the second failure offers the trial
        Boot.Tap(UIManager.GetUI<UISettleFail>().retry);
        Assert.True(Boot.RunUntil(() => ready.InShowing()));
        StartRace(ready);
        FinishAndFail();
        Assert.True(trial.gameObject.activeInHierarchy);
        Assert.Equal("试驾蓝色旋风", trial.transform.Find("Title").GetComponent<UILabel>().text);
        Assert.Equal(1, cars.trialStep);

        // the trial lends the second car at its level 3 for one race, with a shield
        int shields = pack.CommonProps["1001003"];
        Boot.Tap(trial.btn_trial);
        Assert.Equal(2, PlayerInfo.carModelId);
        Assert.Equal(80, PlayerInfo.maxSpeed);
        Assert.Equal(shields + 1, pack.CommonProps["1001003"]);
        Assert.Equal(1, cars.selected);
        Assert.False(cars.IsOwn(2));
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UIGame>().InShowing()));
        Engine.RunSeconds(4);
        FinishAndFail();

        // back at the preparation the sale popup offers the car through its store item, for 30 diamonds
        Boot.Tap(UIManager.GetUI<UISettleFail>().retry);
        Assert.True(Boot.RunUntil(() => ready.InShowing()));
        UISalePopup sale = UIManager.GetUI<UISalePopup>();
        Assert.True(sale.gameObject.activeInHierarchy);
        Assert.Equal("蓝色旋风特惠", sale.transform.Find("Back/Title").GetComponent<UILabel>().text);
        pack.Earn(MoneyType.Diamond, 10);
        Boot.Tap(sale.btn_buy);
        Assert.True(cars.IsOwn(2));
        Assert.Equal(0, pack.DiamondCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void D4_OnlyFailuresOnOtherLevelsOfCountingTypesTriggerTheTrial()
    {
        NewProcess.Run(typeof(GarageTests), nameof(FailureCount));
    }

    static void FailureCount()
    {
        Boot.Start();
        CarTrialControl trials = CarTrialControl.instance;
        Assert.False(trials.OnFail(1003));
        Assert.False(trials.OnFail(2001));
        Assert.False(trials.OnFail(1002));
        Assert.False(trials.OnFail(1002));
        Assert.True(trials.OnFail(1004));
        Assert.Equal(1003002, trials.data.PropCarID);

        // the next trial needs four failures in all
        Assert.False(trials.OnFail(1005));
        Assert.True(trials.OnFail(1006));
        Assert.Equal(1003003, trials.data.PropCarID);
        Assert.False(trials.isEnabled);
        Assert.Equal(2, Save.GetCarData().trialStep);
    }
}
