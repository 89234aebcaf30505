/*
 * Car upgrade screen over the cars the player owns. SetCars builds the id list from the save's
 * owns and finds the selected car's index. switcher_to then loads the current and next level data
 * into curCar, curLv, cur and next, which the upgrade handlers read. A one-level upgrade starts a
 * Bill payment whose success runs UpgradeSuccess, which advances and records the level. Upgrading
 * to max opens MaxUpgradePopup priced in diamonds. OnHide stores the chosen car as selected and
 * saves if anything changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICarUpgrade : UIBase
{
    public CarUpgradePart upgrade;
    MaxUpgradePopup maxPopup;
    UICarIntro intro;

    UICarDetail detail;
    CarSwitch switcher;
    CarDataLoader loader;
    /// <summary>
    /// Switcher index to open on; stays -1 until SetCars or SaveSelectCar finds one.
    /// </summary>
    public int lastCar { get; private set; }
    int[] cars;

    CarSave carSave;
    public SwitcherLayout layout;
    public SlipData[] slipParts;

    Transform goToPurchaseTrans;
    bool IsActive;

    Transform[] obj1 = new Transform[2];
    Transform[] obj2 = new Transform[2];

    TVController.click[] click1 = new TVController.click[2];
    TVController.click[] click2 = new TVController.click[2];

    public override void OnLoad()
    {
        base.OnLoad();

        loader = CarDataLoader.instance;
        carSave = Save.GetCarData();

        lastCar = -1;

        upgrade.Load();
        // The switcher's loader is filled in only if it is still empty.
        if (switcher == null)
        {
            switcher = CarSwitch.instance;
            if (switcher.loader == null)
            {
                switcher.loader = loader;
            }
        }
        intro = UIManager.GetUI<UICarIntro>();
        detail = UIManager.GetUI<UICarDetail>();

        upgrade.updateCar += upgrade_updateCar;
        upgrade.toMax += upgrade_toMax;
        maxPopup = UIManager.GetUI<MaxUpgradePopup>();
        // The popup calls back into this screen, through its upgrade panel and SaveCar, when the
        // player confirms.
        maxPopup.ui = this;

        goToPurchaseTrans = transform.Find("GoToCarPurchase");
        UIButton s = goToPurchaseTrans.GetComponent<UIButton>();
        EventDelegate.Add(s.onClick, delegate ()
        {
            ChangeToCarPurchase();
        });

        for (int i = 0; i < slipParts.Length; i++)
        {
            slipParts[i].Init();
        }

        obj1[0] = switcher.btnLayout.leftTrans;
        obj1[1] = switcher.btnLayout.rightTrans;
        click1[0] = switcher.Left;
        click1[1] = switcher.Right;

        obj2[0] = upgrade.btnMax.transform;
        obj2[1] = upgrade.btnOneLevel.transform;
        click2[0] = upgrade.UpgradeToMax;
        click2[1] = upgrade.UpgradeOneLv;
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        TVController.InsertOneButton(0, 1, goToPurchaseTrans, ChangeToCarPurchase);
        // The arrow buttons are registered only when visible, and the upgrade buttons only while
        // they are shown, which is when the car is below max level.
        if (obj1[0].gameObject.activeInHierarchy)
        {

            TVController.AddTVbutton(obj1, click1);
        }
        IsActive = upgrade.btnOneLevel.activeInHierarchy;
        if (IsActive)
        {
            TVController.AddTVbutton(obj2, click2);
        }
        // Rechecks the upgrade buttons half a second later, in case their visibility has changed
        // since.
        Invoke("RefreshButton", 0.5f);
    }

    void RefreshButton()
    {
        if (IsActive != upgrade.btnOneLevel.activeInHierarchy)
        {
            IsActive = upgrade.btnOneLevel.activeInHierarchy;
            if (IsActive)
            {
                TVController.AddTVbutton(obj2, click2);
            }
            else
            {
                TVController.ClearOneTVbutton(2);
            }
        }

    }

    void ChangeToCarPurchase()
    {
        UIChange.instance.ChangeTo("CarPurchase");
    }


    /// <summary>
    /// Sums the cost of every remaining step, split into coin and diamond, then converts the coins
    /// to diamonds rounding up. With CoinToDiamond 100, for example, 250 coins become 3 diamonds.
    /// Cost types other than coin and diamond add nothing. The popup shows the diamond total and
    /// the stat jump from cur to max.
    /// </summary>
    void upgrade_toMax()
    {
        CarLevelData max = loader.GetCarLevelData(curCar, maxLevel);
        int coinCost = 0;
        int diamondCost = 0;
        CarLevelData level;
        // For each i from curLv up to maxLevel - 1, level i's own cost row is added, the same
        // cur-level cost the one-level button shows.
        for (int i = curLv; i < maxLevel; i++)
        {
            level = loader.FastGetLevel(curCar, i);
            switch (level.costType)
            {
                case MoneyType.Coin:
                    coinCost += level.cost;
                    break;
                case MoneyType.Diamond:
                    diamondCost += level.cost;
                    break;
            }
        }
        int fromCoin = coinCost / Config.CoinToDiamond;
        if ((coinCost % Config.CoinToDiamond) != 0)
        {
            fromCoin++;
        }
        diamondCost += fromCoin;
        maxPopup.cost.Show(MoneyType.Diamond, diamondCost);
        maxPopup.Set(curCar, maxLevel, cur, max);
        WindowPop.instance.PopIn(maxPopup.gameObject);


        SaveCheck.Changed();
        RefreshButton();
    }

    void upgrade_updateCar(MoneyType costType, int cost)
    {
        // RMB payments need a bill id, looked up from the CarBill row keyed by the cost amount;
        // other money types pass 0.
        int pid = 0;
        if (costType == MoneyType.RMB)
        {
            pid = CsvTable<CarBill>.GetRow(cost).BillID;
        }

        Bill.instance.Begin(costType, cost, pid, true, new int[] { curCar });
    }

    /// <summary>
    /// Bill success handler. paras[0] is the car id given to Bill.Begin. The new level is the saved
    /// level plus one. If that car is still selected, the cached next becomes cur; otherwise level
    /// data is loaded fresh. next becomes the following level, or cur again at max, before the
    /// panel and the save record are updated.
    /// </summary>
    void UpgradeSuccess(int[] paras)
    {
        SlipEffect.instance.PingPong();
        int newLv;
        int id = paras[0];
        bool isSelected = id == curCar;

        newLv = carSave.FindOwn(id).lv;
        newLv++;
        int maxLv = loader.GetMaxLevel(id);
        bool isMax = newLv >= maxLv;

        if (isSelected)
        {
            cur = next;
            curLv = newLv;
        }
        else
        {
            cur = loader.GetCarLevelData(id, newLv);
        }


        CarLevelData temp;
        if (isMax)
        {
            temp = cur;
        }
        else
        {
            temp = loader.GetCarLevelData(id, newLv + 1);
        }

        next = temp;

        upgrade.ShowProperties(id, newLv, maxLv, cur, next, ref isMax);
        carSave.Record(id, newLv, isMax);
        AchDispose.RefreshAchDict();
        UIseLoader.SendTongJi("use_Car");

        SaveCheck.Changed();
        RefreshButton();
    }

    public void SaveCar(int id, int newLv, bool isMax)
    {
        carSave.Record(id, newLv, isMax);
    }

    public void SetCars()
    {
        CarSave carsave = Save.GetCarData();
        // The list is rebuilt only when the owned count differs from its length, and it follows
        // the dictionary's enumeration order. During a rebuild, lastCar is set to the selected
        // car's position.
        if (cars == null || cars.Length != carsave.owns.Count)
        {
            int count = carsave.owns.Count;
            cars = new int[count];
            int index = 0;
            foreach (KeyValuePair<string, Own> item in carsave.owns)
            {
                cars[index] = item.Value.id;
                if (cars[index] == carsave.selected)
                {
                    lastCar = index;
                }
                index++;
            }
        }

        // When no match was found, the first owned car is shown.
        if (lastCar < 0 && cars.Length > 0)
        {
            lastCar = 0;
        }

        switcher.SetCars(cars);
    }

    public override void OnShow()
    {
        base.OnShow();
        layout.Set(switcher);
        SetCars();

        switcher.to += switcher_to;
        switcher.Show(lastCar);

        UI3D.instance.Change(HallType.Warehouse);
        Bill.instance.success = UpgradeSuccess;
        SlipEffect.instance.Begin(slipParts);
        switcher.begin = SlipEffect.instance.PingPong;
        TVController.SetPageState(TVController.PageState.Page_Upgrade);
    }

    void OnEnable()
    {
        Tutorial.instance.Enter(this);
        RobotZoom.instance.InBuyAndUpgrade();
    }

    int curCar;
    int maxLevel;
    int curLv;
    CarLevelData cur;
    CarLevelData next;



    void switcher_to(int carID)
    {
        curCar = carID;
        Car row = loader.GetTable(carID);
        detail.Show(row);

        // Cars here come from carsave.owns via SetCars, so the owned record is read directly.
        curLv = carSave.FindOwn(carID).lv;
        maxLevel = loader.GetMaxLevel(carID);
        // At max level, next is set to cur, so the bars show no increment.
        bool isMax = curLv >= maxLevel;
        cur = loader.GetCarLevelData(carID, curLv);
        if (!isMax)
        {
            next = loader.GetCarLevelData(carID, curLv + 1);
        }
        else
        {
            next = cur;
        }
        upgrade.ShowProperties(carID, curLv, maxLevel, cur, next, ref isMax);
        intro.Show(row.Description);
        RefreshButton();
    }

    public override void OnHide()
    {
        base.OnHide();
        lastCar = switcher.curCarIndex;
        carSave.selected = curCar;
        switcher.to -= switcher_to;
        switcher.Stop();
        SlipEffect.instance.Stop();
        SaveCheck.OnLeaveUI();
    }

    /// <summary>
    /// Maps a car id to its index in cars for the next OnShow and marks it as selected. An id that
    /// is not in the list leaves lastCar unchanged.
    /// </summary>
    public void SaveSelectCar(int id)
    {
        if (cars == null)
        {
            SetCars();
        }
        for (int i = 0; i < cars.Length; i++)
        {
            if (id == cars[i])
            {
                lastCar = i;
                break;
            }
        }
        carSave.selected = id;
    }
}
