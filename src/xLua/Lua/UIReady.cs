/*
 * Pre-race screen that shows the race goals, owned prop counts, the selected girl and the current
 * car's speed, and starts the race. OnLoad binds one PropItem per common prop and builds the TV
 * navigation groups. OnShow refreshes the labels, subscribes to the car switcher and applies the
 * selected girl's bonuses, and OnHide saves the chosen car and unsubscribes. Game writes the
 * chosen car's stats into the static PlayerInfo before entering the race scene, and PlayerInfo
 * holds the car and girl values read by other code.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIReady : UIBase
{
    public UILabel suggestSpeedLabel;
    int curCar = -1;
    public UILabel carName;
    public UILabel playerSpeed;
    public UILabel raceLabel;
    public UILabel levelLabel;
    public UILabel raceGoalLabel;//比赛目标
    Dictionary<string, PropItem> items;
    PackData pack;
    public GirlHeadPart headPart;
    CarSwitch switcher;
    GirlSave girlSave;
    public SwitcherLayout layout;

    /// <summary>
    /// Navigation groups for TV control, in which each transform array is index-matched with its
    /// click array.
    /// </summary>
    private Transform[] obj1=new Transform[1];
    private Transform[] obj2=new Transform[3];
    private Transform obj3;
    TVController.click click3;
    private Transform[] obj4=new Transform[2];
    TVController.click[] click1=new TVController.click[2];
    TVController.click[] click2=new TVController.click[3];
    TVController.click[] click4=new TVController.click[2];

    public static bool isReadyAsEntry;
    private CarDataLoader carLoader;
    private UICarUpgrade upgrade;

    public override void OnLoad()
    {
        base.OnLoad();

        pack = Save.GetPackData();

        // Pairs the n-th key of CommonProps with the n-th child under Props/Center. The child
        // order must therefore follow the dictionary's enumeration order, and there must be at
        // least as many children as props.
        int len = pack.CommonProps.Count;
        Transform commPanel = this.transform.FindChild("Props/Center");
        string[] arr = new string[len];
        int k = 0;
        foreach (var item in pack.CommonProps)
        {
            arr[k++] = item.Key;
        }
        items = new Dictionary<string, PropItem>(len);
        List<PropItem> propItems = new List<PropItem>();
        for (int i = 0; i < len; i++)
        {
            // Keys are prop ids stored as strings, and a non-numeric key throws here.
            int id = int.Parse(arr[i]);

            Prop prop = CsvTable<Prop>.GetRow(id);
            string img = CsvTable<Img>.GetRow(prop.ImgID).Name;
            PropItem item = commPanel.GetChild(i).GetComponent<PropItem>();
            item.Load(ref prop, ref img);
            item.buy += UIReady_buy;
            propItems.Add(item);
            items.Add(arr[i], item);
        }
        girlSave = Save.GetGirlData();
        switcher = CarSwitch.instance;

        carLoader = CarDataLoader.instance;
        headPart.Load();

        girlCheck = new RefleshChecker();
        Transform t = this.transform;
        // Indexes 0 to 2 require at least three common props.
        obj1[0]=propItems[0].buyBtn.transform;
        click1[0]=propItems[0].Buy;
        obj2[0]=propItems[1].buyBtn.transform;
        click2[0]=propItems[1].Buy;
        obj2[1]=switcher.btnLayout.leftTrans;
        click2[1]=switcher.Left;
        obj2[2]=switcher.btnLayout.rightTrans;
        click2[2]=switcher.Right;
        obj3=propItems[2].buyBtn.transform;
        click3=propItems[2].Buy;
        obj4[0]=t.FindChild("Right/UpgradeBtn");
        click4[0]=EnterUpgradeUI;
        obj4[1]=t.FindChild("Right/BeginRaceBtn");
        click4[1]=Game;
    }

    public void BuyItem()
    {
        // Buys the second prop, the one in the navigation group with the car arrows.
        if (click2[0] != null)
        {
            click2[0]();
        }
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        TVController.AddTVbutton(obj1,click1);
        // The car arrows join the second group only while the left arrow is shown; otherwise only
        // the prop button is registered.
        if (switcher.btnLayout.left.gameObject.activeInHierarchy)
        {
            TVController.AddTVbutton(obj2,click2);
        }
        else 
            TVController.AddOneButton(obj2[0],click2[0]);
        TVController.AddOneButton(obj3,click3);
        TVController.AddTVbutton(obj4,click4);
    }

    void UIReady_buy(PropItem obj)
    {
        bool success = pack.BuyProp(obj.id, obj.unit, obj.costType, obj.cost);
        if (success)
        {
            string key = obj.id.ToString();
            // After a successful purchase, reads the new count back from the pack data.
            int val = pack.CommonProps[key];
            items[key].UpdateOwned(val.ToString());
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        RaceLevel race = RaceLevel.instance;
        levelLabel.text = LanguageManager.Instance.GetText(race.seq);
        raceLabel.text = LanguageManager.Instance.GetText(race.raceImg);
        raceGoalLabel.text = LanguageManager.Instance.GetText(race.goal);
        suggestSpeedLabel.text = LanguageManager.Instance.GetText(race.suggestSpeed);
        UpdateItemCount();
        headPart.Show(girlSave);
        // Subscribed on each show and removed in OnHide, so one handler is attached while the
        // screen is visible.
        switcher.to += switcher_to;

        layout.Set(switcher);
        if (upgrade == null)
        {
            upgrade = UIManager.GetUI<UICarUpgrade>();
        }
        upgrade.SetCars();

        UI3D.instance.Change(HallType.Warehouse);
        // Refreshes the girl bonuses that PlayerInfo.GetGirlValue reads.
        UseGirl();
        TVController.SetPageState(TVController.PageState.Page_Ready);
    }

    void OnEnable()
    {
        // Relies on switcher and upgrade having already been assigned by OnLoad and OnShow.
        switcher.Show(upgrade.lastCar);
        Tutorial.instance.Enter(this);
        RobotZoom.instance.InReady();
        CarSaleControl.Check();
        CarTrialControl.instance.ClearFailLevel();
        if (UnlockGirlDispose.IsShowTip)
        {
            UnlockGirlDispose.NoticeUnlockGirl(UnlockGirlDispose.CurrentLevId);
        }
    }

    public void UpdateItemCount()
    {
        foreach (var item in pack.CommonProps)
        {
            items[item.Key].UpdateOwned(item.Value.ToString());
        }
    }

    void SetCar(string name, int speed)
    {
        carName.text = LanguageManager.Instance.GetText(name)+":";
        playerSpeed.text = speed.ToString();
    }

    void switcher_to(int id)
    {
        curCar = id;
        // The car must be owned, since its saved level selects the level stats.
        string name = carLoader.table[id].Name;
        int lv = Save.GetCarData().FindOwn(id).lv;
        int speed = carLoader.GetCarLevelData(id, lv).maxSpeed;
        // Example: a level max speed of 200 plus an engine bonus of 15 from the girl shows 215.
        // When there is no girl bonus, the default 0 is added.
        speed += (int)PlayerInfo.GetGirlValue((int)EnhanceType.EngineState, 0, 0);
        SetCar(name, speed);
    }

    public void BuySuccess(object[] pArgs)
    {
        // pArgs holds the prop key string and then the new count.
        string prop = (string)pArgs[0];
        int count = (int)pArgs[1];
        items[prop].UpdateOwned(count.ToString());
    }

    public void Game()
    {
        // Ignored while the game UI is already showing.
        if (UIManager.GetUI<UIGame>().InShowing())
            return;
        // isSave is true, so the owned car's saved level is used and the trial level of 1 is
        // ignored.
        UseCar(curCar, true, 1);
        UIChange.instance.ReadyToRace();
        SceneManager.LevelScene();
        int id = RaceLevel.instance.id;
        SceneManager.EnterScene(id);
        if (id == 4011)
        {
            if (!TVController.CanExit())
                TVController.SetCanExit(true);
        }
    }
    public void ForceGame()
    {
        // Does the same as Game, but skips the showing check and the exit setting, and logs the
        // level id.
        UseCar(curCar, true, 1);
        UIChange.instance.ReadyToRace();
        SceneManager.LevelScene();
        int id = RaceLevel.instance.id;
        Debug.Log("ForceGame = "+id);
        SceneManager.EnterScene(id);
    }

    /// <summary>
    /// Shared by all instances. Its id and level start at -1, so the first Check reports a change.
    /// </summary>
    static RefleshChecker girlCheck=null;
    public class RefleshChecker 
    {
        public RefleshChecker() 
        {
            id = -1;
            lv = -1;
        }
        public int id { get; private set; }
        public int lv { get; private set; }

        public bool Check(int id,int lv) 
        {
            bool isChanged = this.id != id || this.lv != lv;
            if (isChanged)
            {
                this.id = id;
                this.lv = lv;
            }
            return isChanged;
        }
    }

    static void UseGirl() 
    {
        GirlSave girlSave= Save.GetGirlData();
        // Only a selected id above 0 counts as a chosen girl; otherwise the enhancements are left
        // as they are.
        var useGirl = girlSave.selected > 0;
        if (!useGirl)
            return;
        int lv = girlSave.FindOwn(girlSave.selected).lv;
        // Enhancements are reloaded only when the selected girl or her level changes.
        if (girlCheck.Check(girlSave.selected, lv))
        {
            GirlDataLoader girlLoader =GirlDataLoader.instance;
            PlayerInfo.girlEnhance = girlLoader.GetLevel(girlSave.selected, lv).enhances;
        }
    }

    public void UseCar(int useCarID, bool isSave, int trialLv)
    {
        int carLv = 0;
        // isSave false means a trial: the saved selection is left untouched and trialLv chooses
        // the level.
        bool isTrial = !isSave;
        CarSave carSave = Save.GetCarData();
        if (!isTrial)
        {
            carSave.selected = useCarID;
        }

        int id = useCarID;
        Car car = null;
        if (!carLoader.table.TryGetValue(id, out car))
        {
            ToolLog.LogError(LogUser.All, "can not find car of ", id);
            return;
        }
        PlayerInfo.carModelId = car.ModelID;
        PlayerInfo.carTransormID = car.TransformID;
        PlayerInfo.ack = car.ATK;
        if (isTrial)
        {
            if (trialLv <= 0)
            {
                // A trial level of 0 or less means the highest level.
                trialLv = car.Enhances.Length;
            }
            // Example: with 5 levels, a trialLv of 0 gives 5, 8 is clamped to 5, and 3 stays 3.
            carLv = Mathf.Clamp(trialLv, 1, car.Enhances.Length);
        }
        else
        {
            Own own = carSave.FindOwn(id);
            // An unowned car falls back to its highest level.
            if (own != null)
                carLv = own.lv;
            else
                carLv = car.Enhances.Length;
        }
        PlayerInfo.SetCarData(carLoader.GetCarLevelData(id, carLv));
    }

    public override void OnHide()
    {
        base.OnHide();
        if (switcher != null)
        {
            // Saves the car the player last switched to before the handler is removed.
            upgrade.SaveSelectCar(curCar);
            switcher.to -= switcher_to;
            switcher.Stop();
        }
    }

    public void EnterUpgradeUI()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        // Marks in a static flag that the upgrade screen is entered from this screen.
        isReadyAsEntry = true;
        UIChange.instance.ChangeTo("CarUpgrade");
    }

    public void SetCgCar(int id)
    {
        // Sets the car that Game will use without going through the switcher event.
        curCar = id;
    }
}

public static class PlayerInfo
{
    public static int carModelId;
    public static int carTransormID;
    //伤害代码
    public static int ack;
    //基本参数
    public static int maxSpeed;
    public static int acc;
    public static int cornerSpeed;
    public static Dictionary<int, EnhanceField> girlEnhance;

    /// <summary>
    /// Copies only the level-dependent stats; UseCar sets the model, transform and attack
    /// separately.
    /// </summary>
    public static void SetCarData(CarLevelData data)
    {
        maxSpeed = data.maxSpeed;
        acc = data.acc;
        cornerSpeed = data.cornerSpeed;
    }

    /// <summary>
    /// 找不到该属性或属性索引无效时获取默认值。默认返回0
    /// </summary>
    /// <param name="pKey">属性ID</param>
    /// <param name="pValueIndex">索引下标</param>
    /// <param name="pDefault">默认原始值，返回用</param>
    /// <returns></returns>
    public static float GetGirlValue(int pKey, int pValueIndex = 0, int pDefault = 0) 
    {
        if (girlEnhance == null)
        {
            return pDefault;
        }
        EnhanceField field = null;
        if (!girlEnhance.TryGetValue(pKey, out field))
        {
            return pDefault;
        }
        // Example: values {10, 20} return 20 for index 1 and pDefault for index 2.
        if (pValueIndex < 0 || field.values.Length <= pValueIndex)
        {
            return pDefault;
        }
        return field.values[pValueIndex];
    }
}
