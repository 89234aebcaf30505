/*
 * The main hub screen: a car switcher with a status badge, counters for finished achievements and
 * missions, the activity banner list, and navigation to other screens. OnLoad collects the buttons
 * into four TV controller groups, which GetButtonTrans registers. OnEnable refreshes the car list,
 * subscribes switcher_to, adds runtime activities and, unless the tutorial takes over, pops the
 * login reward. OnHide stores the selected car and index and unsubscribes again.
 */
using UnityEngine;

class UIMain : UIBase
{
    private const string CarPurchasedLocked = "未解锁买车功能!";

    public SwitcherLayout layout;
    private CarSwitch switcher;

    private UITop top;
    private UILogin loginUI;
    private GameObject login;

    private GameObject achieve;
    public UILabel achFValue;
    public UILabel missFValue;
    private GameObject achFObj;
    private GameObject missionObj;

    private bool isCached;

    public UIActivityContainer activities;
    public UISprite statusHint;

    public override void OnLoad()
    {
        base.OnLoad();

        achieve = UIManager.GetUI<AchUIMgr>().gameObject;
        achFObj = achFValue.gameObject;
        missionObj = missFValue.gameObject;

        Camera3DSwitch.instance.ForUI();
        switcher = CarSwitch.instance;
        // The switcher's side objects are filled from UI3D through out parameters.
        UI3D.instance.GetOutsides(out switcher.sideL, out switcher.SideR);
        top = UIManager.GetUI<UITop>();
        SetFinishAchCount(AchDispose.GetFinishAchCount());

        UI3D.instance.Preload(HallType.Warehouse);
        UISettings settings = UIManager.GetUI<UISettings>();

        Transform main = base.transform;
        // Each obj array pairs index by index with the click array of the same number; obj4 and
        // click4 hold the five bottom buttons in the same order.
        obj1[0] = main.FindChild("Left/Achievements");
        obj2[0] = main.FindChild("Left/Login");
        obj3[0] = main.FindChild("Left/Mission");

        obj4[0] = main.FindChild("Bottom/BuyCar");
        obj4[1] = main.FindChild("Bottom/Upgrade");
        obj4[2] = main.FindChild("Bottom/Girls");
        obj4[3] = main.FindChild("Bottom/Store");
        obj4[4] = main.FindChild("Bottom/Play");
        buybutton = obj4[0].GetComponent<UIButton>();
        upgradbutton = obj4[1].GetComponent<UIButton>();

        click1[0] = new TVController.click(ShowAchieve);
        click2[0] = new TVController.click(ShowLoginBonus);
        click3[0] = new TVController.click(ShowMissionUI);

        click4[0] = new TVController.click(NaviToBuyCar);
        click4[1] = new TVController.click(NaviToUpgrade);
        click4[2] = new TVController.click(NaviToGirlUI);
        click4[3] = new TVController.click(NaviToStore);
        click4[4] = new TVController.click(NaviToChapters);
    }

    CarSave carSave;

    private void switcher_to(int id)
    {
        // A locked car that needs no unlock condition is unlocked on the spot, so only cars with a
        // real condition keep the locked sprite.
        isCarLocked = !carSave.unlock.Check(id);
        if (isCarLocked)
        {
            bool isNeedUnlock = UnlockSearch.instance.car.IsNeedUnlock(id);
            if (!isNeedUnlock)
            {
                carSave.unlock.Now(id);
                isCarLocked = false;
            }
        }
        isOwned = carSave.IsOwn(id);

        // Locked takes precedence over ownership; an unlocked car picks one of two sprites by
        // isOwned.
        if (isCarLocked)
        {
            statusHint.spriteName = "IconWeiJieSuo";
        }
        else
        {
            statusHint.spriteName = isOwned ? "IconYongYou" : "IconKeGou";
        }
        // OnClickCarStatus and OnHide use car as the selected car.
        car = id;
    }

    Transform achBtn;
    Transform loginBtn;
    Transform missionBtn;

    Transform buyBtn;
    Transform upgradBtn;
    Transform girlBtn;
    Transform StoreBtn;
    Transform playBtn;
    UIButton buybutton;
    UIButton upgradbutton;

    private Transform[] obj1 = new Transform[1];
    private Transform[] obj2 = new Transform[1];
    private Transform[] obj3 = new Transform[1];
    private Transform[] obj4 = new Transform[5];
    private TVController.click[] click1 = new TVController.click[1];
    private TVController.click[] click2 = new TVController.click[1];
    private TVController.click[] click3 = new TVController.click[1];
    private TVController.click[] click4 = new TVController.click[5];

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();

        // The last argument numbers the four groups 1 to 4, matching obj1 to obj4.
        TVController.AddTVbutton(obj1, click1, false, 1);
        TVController.AddTVbutton(obj2, click2, false, 2);
        TVController.AddTVbutton(obj3, click3, false, 3);
        TVController.AddTVbutton(obj4, click4, false, 4);
    }

    private void OnEnable()
    {
        carSave = Save.GetCarData();
        switcher.SetCars(UICarPurchase.cars);
        // Removed again in OnHide, so each show and hide cycle keeps a single handler.
        switcher.to += switcher_to;
        switcher.Show(UICarPurchase.lastChoice);

        RobotZoom.instance.InMain();

        SetFinishAchCount(AchDispose.GetRewardAchCount());
        MissionDispose.RefreshAllMission();
        SetFinishMissionCount(MissionDispose.GetFinishMissionCount());

        // Banners are requested on each enable; AddDoubleReward and AddAiPai ignore repeats by
        // image id.
        if (Save.GetPackData().isFirstExchange)
        {
            activities.AddDoubleReward();
        }

        if (ChannelMgr.GetChannelType() == ChannelType.AiPai)
        {
            activities.AddAiPai();
        }

        VipSystem.instance.OnLoad();

        bool isEnterStep = Tutorial.instance.Enter(this);

        // The login reward pops only when the tutorial did not take over and the reward has not
        // been taken yet.
        if (!isEnterStep)
        {
            if (login == null)
            {
                loginUI = UIManager.GetUI<UILogin>();
                login = loginUI.gameObject;
            }
            if (!loginUI.isRewarded)
            {
                WindowPop.instance.PopIn(login);
            }
        }
    }

    private void OnClickCarStatus(GameObject status)
    {
        // A locked car shows the unlock hint. An unowned car opens the purchase screen if that
        // feature is unlocked and shows a notice otherwise. An owned car does nothing.
        if (isCarLocked)
        {
            UINotify.Show(UnlockSearch.instance.car.GetInfo(car));
        }
        else if (!isOwned)
        {
            if (FuncLockControl.instance.IsUnlocked(FuncLockType.CarPurchase))
            {
                NaviToBuyCar();
            }
            else
            {
                UINotify.Show(LanguageManager.Instance.GetText(CarPurchasedLocked));
            }
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // The activity list is built once, on the first show.
        if (!isCached)
        {
            isCached = true;
            activities.OnLoad();
        }

        layout.Set(switcher);

        UI3D.instance.Change(HallType.Warehouse);
        top.EnterMain(true);
    }

    public override void OnHide()
    {
        base.OnHide();
        // Only an owned car is passed on as the upgrade screen's selection, but the switcher index
        // is always kept for the next visit.
        if (Save.GetCarData().IsOwn(car))
        {
            UIManager.GetUI<UICarUpgrade>().SaveSelectCar(car);
        }
        UICarPurchase.lastChoice = switcher.curCarIndex;
        switcher.to -= switcher_to;
        switcher.Stop();
        top.EnterMain(false);
    }

    public void ShowLoginBonus()
    {
        // Each navigation handler does nothing while this screen is inactive in the hierarchy.
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }
        if (login == null)
        {
            loginUI = UIManager.GetUI<UILogin>();
            login = loginUI.gameObject;
        }
        WindowPop.instance.PopIn(login);
    }

    public void ShowAchieve()
    {
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }
        UIManager.GetUI<AchUIMgr>().Show();
    }

    public void ShowMissionUI()
    {
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }
        UIManager.GetUI<MissionUIMgr>().Show();
    }

    public void NaviToBuyCar()
    {
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }
        // Buy and upgrade also require their button component to be enabled.
        if (buybutton.enabled)
            UIChange.instance.ChangeTo("CarPurchase");
    }

    public void NaviToUpgrade()
    {
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }
        if (upgradbutton.enabled)
            UIChange.instance.ChangeTo("CarUpgrade");
    }

    public void NaviToGirlUI()
    {
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }
        UIChange.instance.ChangeTo("Girl");
    }

    public void NaviToStore()
    {
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }
        UIChange.instance.ChangeTo("Store");
    }

    public void NaviToChapters()
    {
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }
        UIChange.instance.ChangeTo("Chapters");
    }

    public void SetFinishAchCount(int value)
    {
        achFValue.text = value.ToString();
        // A count of zero hides the badge's parent: 0 hides it, and 3 shows "3".
        achFObj.transform.parent.gameObject.SetActive(!(value == 0));
    }

    public void SetFinishMissionCount(int value) 
    {
        missFValue.text = value.ToString();
        missionObj.transform.parent.gameObject.SetActive(!(value == 0));
    }

    /// <summary>
    /// The selected car id and its lock and ownership state, all set by switcher_to.
    /// </summary>
    private int car;
    private bool isCarLocked;
    private bool isOwned;
}
