/*
 * Car shop screen. OnLoad collects the id of every table row marked IsShow into the static cars
 * list, wires the sell panel's buy event and the upgrade-screen button, and caches the switcher's
 * arrow buttons for TV navigation. While the screen is shown, each switcher_to selection refreshes
 * the intro, detail, stats, unlock state and owned state. A purchase goes either through the store
 * or through Bill, and both paths end in Buyed, which records ownership and marks data for saving.
 * OnHide remembers the chosen index, detaches handlers and saves if anything changed.
 */
using UnityEngine;

public class UICarPurchase : UIBase
{
    /// <summary>
    /// Index into cars kept across visits: OnEnable shows it, and OnHide stores the switcher's
    /// index back through lastChoice.
    /// </summary>
    static int m_choice = 0;
    public static int[] cars { get; private set; }
    public static int lastChoice
    {
        set
        { m_choice = Mathf.Clamp(value, 0, cars.Length); }
        get
        { return m_choice; }
    }

    public CarSellPart sell;
    UICarIntro intro;

    UICarDetail detail;

    CarSwitch switcher;
    CarDataLoader loader;

    CarSave carSave;
    public SwitcherLayout layout;
    public SlipData[] slipParts;

    bool isCached;

    Transform goToUpgradeTrans;
    bool curActive;
    bool isUnlock;
    bool isOwned;

    Transform[] obj = new Transform[2];
    TVController.click[] click = new TVController.click[2];

    public override void OnLoad()
    {
        base.OnLoad();
        intro = UIManager.GetUI<UICarIntro>();
        detail = UIManager.GetUI<UICarDetail>();

        loader = CarDataLoader.instance;

        switcher = CarSwitch.instance;

        int count = loader.table.Count;
        BetterList<int> list = new BetterList<int>();
        foreach (var item in loader.table)
        {
            if (item.Value.IsShow)
            {
                list.Add(item.Key);
            }
        }
        cars = list.ToArray();

        carSave = Save.GetCarData();

        sell.buy += BuyCar;

        goToUpgradeTrans = transform.Find("GoToCarUpgrade");
        UIButton w = goToUpgradeTrans.GetComponent<UIButton>();
        EventDelegate.Add(w.onClick, delegate ()
        {
            ChangToUpgrade();
        });

        obj[0] = switcher.btnLayout.leftTrans;
        obj[1] = switcher.btnLayout.rightTrans;

        click[0] = switcher.Left;
        click[1] = switcher.Right;
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        TVController.InsertOneButton(0, 1, goToUpgradeTrans, ChangToUpgrade);
        TVController.AddTVbutton(obj, click);
        // The buy button is registered for TV control only when it is visible. curActive remembers
        // that state so RefreshButton can add or drop the button when it toggles.
        curActive = sell.buyBtn.activeInHierarchy;
        if (curActive)
        {
            TVController.AddOneButton(sell.buyBtn.transform, sell.Purchase);
        }
    }

    void RefreshButton()
    {
        if (curActive != sell.buyBtn.activeInHierarchy)
        {
            curActive = sell.buyBtn.activeInHierarchy;
            if (sell.buyBtn.activeInHierarchy)
            {
                TVController.AddOneButton(sell.buyBtn.transform, sell.Purchase);
            }
            else
            {
                // Drops the buy button's TV entry at index 2 once the button has been hidden.
                TVController.ClearOneTVbutton(2);
            }
        }

    }

    void ChangToUpgrade()
    {
        UIChange.instance.ChangeTo("CarUpgrade");
    }

    /// <summary>
    /// A positive InStoreID routes the purchase through the store, which calls Buyed on completion.
    /// Otherwise Bill starts payment with the shown type and amount and the car id as its argument,
    /// and the Bill success callback set in OnShow leads to Buyed.
    /// </summary>
    void BuyCar(MoneyType costType, int cost, int carID)
    {
        Car item = loader.GetTable(carID);

        int storeId = loader.table[carID].InStoreID;
        bool isStore = storeId > 0;
        if (isStore)
        {
            UIStore store = UIManager.GetUI<UIStore>();
            store.Item_buy(storeId, () =>
            {
                Buyed(new int[] { carID });
            });
        }
        else
        {
            int billId = item.BillID;
            Bill.instance.Begin(costType, cost, billId, false, new int[] { carID });
        }
    }

    public void Buyed(int[] args)
    {
        // args[0] is the car id passed by BuyCar, used directly as the table key.
        int index = args[0];
        int modelId = loader.table[index].ModelID;
        // The Statistics row is keyed by the car's ModelID; when no row exists, the tracking event
        // is skipped.
        Statistics row = CsvTable<Statistics>.GetRow(modelId);
        if (row != null)
        {
            UIseLoader.SendTongJi(row.EventKey);
        }

        carSave.Own(index);
        sell.Purchased();
        Car data = loader.table[index];
        string s = data.Name;
        PopNotity.instance.Pop(1, new string[] { s });


        SaveCheck.Changed();     
    }

    public override void OnShow()
    {
        base.OnShow();
        layout.Set(switcher);
        switcher.to += switcher_to;

        UI3D.instance.Change(HallType.Warehouse);
        Bill.instance.success = Buyed;
        TVController.SetPageState(TVController.PageState.Page_Buy);
    }

    void OnEnable()
    {
        // Slip parts and the sell panel are initialised on the first enable only; isCached stops
        // later enables from loading them again.
        if (!isCached)
        {
            isCached = true;
            for (int i = 0; i < slipParts.Length; i++)
            {
                slipParts[i].Init();
            }
            sell.Load();
        }
        switcher.begin = SlipEffect.instance.PingPong;
        SlipEffect.instance.Begin(slipParts);

        Tutorial.instance.Enter(this);
        switcher.SetCars(cars);
        switcher.Show(m_choice);

        RobotZoom.instance.InBuyAndUpgrade();
    }

    void switcher_to(int carID)
    {
        Car row = loader.GetTable(carID);
        intro.Show(row.Description);
        detail.Show(row);

        Own item = carSave.FindOwn(carID);
        // A car that is not owned yet shows level 1 stats against its max-level stats.
        int curLv = 1;
        if (item != null)
        {
            curLv = item.lv;
        }

        CarLevelData curData = loader.GetCarLevelData(carID, curLv);
        int maxLv = loader.GetMaxLevel(carID);
        CarLevelData max = loader.GetCarLevelData(carID, maxLv);
        sell.ShowProperties(carID, curLv, curData, maxLv, max);

        // A car that is still locked but has no unlock requirement is unlocked on the spot. As a
        // result, only cars that still need unlocking show lock text.
        isUnlock = carSave.unlock.Check(carID);
        if (!isUnlock)
        {
            bool isNeedUnlock = UnlockSearch.instance.car.IsNeedUnlock(carID);
            if (!isNeedUnlock)
            {
                carSave.unlock.Now(carID);
                isUnlock = true;
            }
        }

        isOwned = carSave.IsOwn(carID);
        string lockInfo = string.Empty;
        if (!isUnlock)
        {
            lockInfo = UnlockSearch.instance.car.GetInfo(carID);
        }
        sell.ShowInfo(lockInfo, isUnlock, isOwned, row);
        // ShowInfo may have changed the buy button's visibility, so TV navigation is resynced
        // here.
        RefreshButton();      

    }

    public override void OnHide()
    {
        base.OnHide();
        lastChoice = switcher.curCarIndex;
        switcher.to -= switcher_to;
        switcher.Stop();
        Bill.instance.success = null;
        SlipEffect.instance.Stop();
        SaveCheck.OnLeaveUI();
    }
}
