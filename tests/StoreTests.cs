using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The store, the exchange and quick top-up, gift bags and offers, and VIP (JOBS.md F1-F4), from the hub.
/// Real-money items answer unpaid unless a test calls Pay.AnswerNextPaid() first.
/// </summary>
public class StoreTests
{
    /// <summary>The hub's Store button.</summary>
    static UIStore EnterStore()
    {
        UIStore store = UIManager.GetUI<UIStore>();
        Boot.Tap(UIManager.GetUI<UIMain>().transform.Find("Bottom/Store"));
        Assert.True(Boot.RunUntil(() => store.InShowing()));
        Engine.RunSeconds(1);
        return store;
    }

    static Transform Listed(UIStore store, int id)
    {
        return store.grid.transform.Find(id.ToString());
    }

    /// <summary>The ids of the items the store lists.</summary>
    static int[] ListedIds(UIStore store)
    {
        return Array.ConvertAll(store.grid.GetComponentsInChildren<UIStoreItem>(true), one => one.id);
    }

    static void Close(UIPopup popup)
    {
        Boot.Tap(popup.closeBtn);
        Assert.True(Boot.RunUntil(() => !popup.InShowing()));
    }

    static UIButton Banner(string name)
    {
        return UIManager.GetUI<UIMain>().activities.group.transform.Find(name).GetComponent<UIButton>();
    }

    static int Props(int id)
    {
        return Save.GetPackData().CommonProps[id.ToString()];
    }

    /// <summary>A tap, and what the game logged meanwhile (the pay SDK logs each code it is asked for).</summary>
    static string TapAndLog(Component widget)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Boot.Tap(widget);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    static void AssertBilled(string log, string code)
    {
        if (Environment.GetEnvironmentVariable("GAME_QUIET") != "1") Assert.Contains("Pay.TryPay " + code, log);
    }

    [Fact]
    public void StoreGrantsEachKindAndBillsRealMoneyByItsCode()
    {
        NewProcess.Run(typeof(StoreTests), nameof(BuyInTheStore));
        NewProcess.Run(typeof(StoreTests), nameof(BoughtOnesStayOffTheList));
    }

    static void BuyInTheStore()
    {
        Boot.Start();
        Boot.EnterHub();
        UIStore store = EnterStore();
        PackData pack = Save.GetPackData();
        pack.DiamondCount = 300;

        // 5 stone bombs for 50 diamonds: a consumable, it stays on the list
        Boot.Tap(Listed(store, 7).GetComponent<UIStoreItem>().button);
        Assert.Equal(3 + 5, Props(1001001));
        Assert.Equal(250, pack.DiamondCount);
        Assert.True(Listed(store, 7).gameObject.activeSelf);
        Assert.True(UIManager.GetUI<UISinglePopup>().InShowing());

        // 1000 coins for 10 diamonds, doubled as the first exchange
        Boot.Tap(Listed(store, 1).GetComponent<UIStoreItem>().button);
        Assert.Equal(1000 + 2000, pack.CoinCount);
        Assert.Equal(240, pack.DiamondCount);

        // the navigator Rose for 200 diamonds: a non-consumable, it leaves the list
        Boot.Tap(Listed(store, 10).GetComponent<UIStoreItem>().button);
        Assert.True(Save.GetGirlData().IsOwn(1002));
        Assert.Equal(40, pack.DiamondCount);
        Assert.True(Save.GetStoreData().purchasedNonCosums.ContainsKey("10"));
        Assert.False(Listed(store, 10).gameObject.activeSelf);

        // the car Bumblebee for real money: unpaid, billing was asked for its code and nothing is granted
        string log = TapAndLog(Listed(store, 9).GetComponent<UIStoreItem>().button);
        AssertBilled(log, "JD404 unpaid");
        Assert.False(Save.GetCarData().IsOwn(3));
        Assert.False(UIStore.inPurchase);
        Assert.True(Listed(store, 9).gameObject.activeSelf);
        Assert.Equal(0f, pack.rmb);

        // paid: the car is owned and leaves the list
        Pay.AnswerNextPaid();
        Boot.Tap(Listed(store, 9).GetComponent<UIStoreItem>().button);
        Assert.True(Save.GetCarData().IsOwn(3));
        Assert.False(Listed(store, 9).gameObject.activeSelf);
        Assert.Equal(40, pack.DiamondCount);
        Assert.Empty(Engine.Exceptions);

        // leaving the game saves
        Save.SaveData();
    }

    static void BoughtOnesStayOffTheList()
    {
        Boot.Start(false);
        Boot.EnterHub();
        UIStore store = EnterStore();
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 11 }, ListedIds(store));
        Assert.DoesNotContain(StoreSystem.analysis.stores, one => one.ID == 9 || one.ID == 10);
        Assert.True(Save.GetCarData().IsOwn(3));
        Assert.True(Save.GetGirlData().IsOwn(1002));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ExchangeDoublesTheFirstAndAShortPaymentOffersTheRightTopUp()
    {
        NewProcess.Run(typeof(StoreTests), nameof(Exchange));
    }

    static void Exchange()
    {
        Boot.Start();
        Boot.EnterHub();
        PackData pack = Save.GetPackData();
        UIExchange exchange = UIManager.GetUI<UIExchange>();
        UIQuickPayment quick = UIManager.GetUI<UIQuickPayment>();

        // the hub's double-reward banner opens the exchange: diamond packs, then coin packs, by count
        Boot.Tap(Banner("Activity_DoubleReward"));
        Assert.True(exchange.InShowing());
        Assert.Equal(new[] { 4, 5, 6, 1, 2, 3 }, Array.ConvertAll(exchange.items, one => one.id));
        UIButton coins1000 = exchange.items[3].transform.Find("Btn_buy").GetComponent<UIButton>();

        // the first exchange is doubled, and the banner that says so leaves
        Boot.Tap(coins1000);
        Assert.Equal(1000 + 2000, pack.CoinCount);
        Assert.Equal(20 - 10, pack.DiamondCount);
        Assert.False(pack.isFirstExchange);
        Assert.Equal("3000", exchange.coinLabel.text);
        Assert.False(Banner("Activity_DoubleReward").gameObject.activeSelf);

        // the second is not
        Boot.Tap(coins1000);
        Assert.Equal(3000 + 1000, pack.CoinCount);
        Assert.Equal(0, pack.DiamondCount);

        // short of 10 diamonds: the top-up offers the smallest diamond pack that covers them
        Boot.Tap(coins1000);
        Assert.Equal(4000, pack.CoinCount);
        Assert.True(quick.InShowing());
        Assert.Equal("60", quick.count.text);
        UIButton ok = quick.transform.Find("Ok").GetComponent<UIButton>();

        // unpaid: the top-up closes; the exchange asks it again, paid
        string log = TapAndLog(ok);
        AssertBilled(log, "JD401 unpaid");
        Assert.Equal(0, pack.DiamondCount);
        Assert.False(quick.InShowing());
        Boot.Tap(coins1000);
        Assert.True(quick.InShowing());

        Pay.AnswerNextPaid();
        Boot.Tap(ok);
        Assert.Equal(60, pack.DiamondCount);
        Assert.False(quick.InShowing());

        // the message of the purchase closed, then the exchange by its close button; the top bar's exchange
        // button opens it again
        Close(UIManager.GetUI<UISinglePopup>());
        Boot.Tap(exchange.transform.Find("Back/Close"));
        Assert.True(Boot.RunUntil(() => !exchange.InShowing()));
        Boot.Tap(UIManager.GetUI<UITop>().transform.Find("Right/Exchange"));
        Assert.True(exchange.InShowing());
        Assert.Empty(Engine.Exceptions);

        // the right item: the first of its currency that covers the lack, else the biggest
        Assert.Equal(5, exchange.FindRightPay(MoneyType.Diamond, 61).id);
        Assert.Equal(6, exchange.FindRightPay(MoneyType.Diamond, 5000).id);
        Assert.Equal(3, exchange.FindRightPay(MoneyType.Coin, 50000).id);
    }

    [Fact]
    public void PacksOffersAndBannersGrantTheirContents()
    {
        NewProcess.Run(typeof(StoreTests), nameof(PacksAndOffers));
    }

    static void PacksAndOffers()
    {
        Boot.Start();
        // a build for the AiPai channel
        Config.ChannelType = (int)ChannelType.AiPai;
        ChannelMgr.Instance.Init();
        Boot.EnterHub();
        PackData pack = Save.GetPackData();
        UIBagPopup bag = UIManager.GetUI<UIBagPopup>();

        // the luxury pack's banner, unpaid: nothing given; a second tap asks again
        string log = TapAndLog(Banner("Activity_SuperPack"));
        AssertBilled(log, "JD405 unpaid");
        Assert.False(Save.GetCarData().IsOwn(3));

        // paid: its fixed contents, the Bumblebee and 100 diamonds; the banner leaves
        Pay.AnswerNextPaid();
        log = TapAndLog(Banner("Activity_SuperPack"));
        AssertBilled(log, "JD405 paid");
        Assert.True(Boot.RunUntil(() => bag.InShowing()));
        Assert.True(Save.GetCarData().IsOwn(3));
        Assert.Equal(20 + 100, pack.DiamondCount);
        Assert.True(Boot.RunUntil(() => !Banner("Activity_SuperPack").gameObject.activeSelf, 3));
        Assert.True(Banner("Activity_GiftPack").gameObject.activeSelf);
        // closed, with the notice of the VIP that the money made, which came over it
        Close(UIManager.GetUI<UIBulletin>());
        Close(bag);

        // the gift-pay offer comes on a failed race's result; here by a button of its own
        GameObject quickBuy = new GameObject("QuickBuy");
        quickBuy.AddComponent<QuickBuy>();
        Boot.Tap(quickBuy.transform);
        UIGiftPay offer = UIManager.GetUI<UIGiftPay>();
        Assert.True(offer.InShowing());
        Assert.Equal("10", offer.moneyLab.text);

        // bought: the starter pack's fixed contents and one of its random items
        Pay.AnswerNextPaid();
        log = TapAndLog(offer.btn_get.transform);
        AssertBilled(log, "JD429 paid");
        Assert.True(Boot.RunUntil(() => bag.InShowing() && !offer.InShowing()));
        Assert.Equal(1000 + 5000, pack.CoinCount);
        Assert.Equal(120 + 50, pack.DiamondCount);
        Assert.Equal(3 + 3, Props(1001001));
        Assert.Equal(3 + 3 + 2, Props(1001002) + Props(1001003));
        Assert.Equal(4, Array.FindAll(bag.group.GetComponentsInChildren<BagContent>(true), one => one.gameObject.activeSelf).Length);
        Close(bag);

        // the random item by its weights (50:50)
        int hotWheels = 0;
        for (int i = 0; i < 400; i++)
        {
            System.Collections.Generic.List<PropInfo> contents = PropManager.GetPack(1005001);
            Assert.Equal(4, contents.Count);
            if (contents[3].PropId == 1001002) hotWheels++;
        }
        Assert.InRange(hotWheels, 150, 250);

        // the AiPai banner opens its steps; closing them shows the last one
        Boot.Tap(Banner("Activity_AiPai"));
        UIAiPai aiPai = UIManager.GetUI<UIAiPai>();
        Assert.True(Boot.RunUntil(() => aiPai.InShowing()));
        Boot.Tap(aiPai.closeBtn);
        UIBulletin bulletin = UIManager.GetUI<UIBulletin>();
        Assert.True(Boot.RunUntil(() => bulletin.InShowing()));
        Assert.Equal(Config.AiPaiContent, bulletin.contentLabel.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RealMoneySpentMakesTheVip()
    {
        NewProcess.Run(typeof(StoreTests), nameof(SpendRealMoney));
        NewProcess.Run(typeof(StoreTests), nameof(VipStaysWithTheSave));
    }

    static void SpendRealMoney()
    {
        Boot.Start();
        Boot.EnterHub();
        UIStore store = EnterStore();
        PackData pack = Save.GetPackData();
        UIButton diamonds60 = Listed(store, 4).GetComponent<UIStoreItem>().button;

        // 6 yuan: below the first VIP's 10
        Pay.AnswerNextPaid();
        Boot.Tap(diamonds60);
        Assert.Equal(6f, pack.rmb);
        Assert.Equal(0, pack.vipLevel);
        Assert.Equal(1f, VipSystem.instance.bonusTimes);

        // unpaid: nothing spent
        Boot.Tap(diamonds60);
        Assert.Equal(6f, pack.rmb);

        // 12 yuan: VIP 1 and its bonus, told in a popup
        Pay.AnswerNextPaid();
        Boot.Tap(diamonds60);
        Assert.Equal(12f, pack.rmb);
        Assert.Equal(1, pack.vipLevel);
        Assert.Equal(1.5f, VipSystem.instance.bonusTimes);
        UIBulletin bulletin = UIManager.GetUI<UIBulletin>();
        Assert.True(bulletin.InShowing());
        Assert.Equal(Config.VipPopupContent, bulletin.contentLabel.text);

        // 68 yuan more: still VIP 1, the one level there is
        Pay.AnswerNextPaid();
        Boot.Tap(Listed(store, 6).GetComponent<UIStoreItem>().button);
        Assert.Equal(1, pack.vipLevel);
        Assert.Equal(1.5f, VipSystem.instance.bonusTimes);
        Assert.Empty(Engine.Exceptions);

        Save.SaveData();
    }

    static void VipStaysWithTheSave()
    {
        Boot.Start(false);
        Boot.EnterHub();
        Assert.Equal(1, Save.GetPackData().vipLevel);
        Assert.Equal(1.5f, VipSystem.instance.bonusTimes);

        // the sign-in screen's VIP help promises that one level and no other
        Boot.Tap(UIManager.GetUI<UILogin>().transform.Find("Btn_Help"));
        UIBulletin help = UIManager.GetUI<UIBulletin>();
        Assert.True(Boot.RunUntil(() => help.InShowing()));
        Assert.Equal("累计充值10元成为VIP，签到奖励1.5倍。", help.contentLabel.text);
        Assert.Empty(Engine.Exceptions);
    }
}
