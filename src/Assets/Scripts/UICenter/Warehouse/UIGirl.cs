/*
 * Warehouse screen for browsing, recruiting, upgrading and choosing girls, each with a level and a
 * row of property bars. A GirlSwitch picks the girl ID. SwitchTo then reads her unlock and
 * ownership state from the girl save and shows one of four layouts: the unlock hint, the recruit
 * price, the next upgrade price, or the max-level layout. It also loads each UIGirlProperty with
 * its maximum, current level and formatted effect text. Recruit and Upgrade start a Bill, or a
 * store purchase, tagged 0 or 1, and BillSuccess routes the paid result back to RecruitSuccess or
 * UpgradeSuccess. RefreshButton keeps the remote-navigation button list in line with which buttons
 * are active.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



public class UIGirl : UIBase
{
    public UILabel nameLabel;
    public UILabel info;
    public UILabel lvLabel;
    
    public GameObject tpPrefab;
    public GirlDataLoader loader;
    public UIGirlProperty[] properties;
    GirlDecode curGirl;
    OwnGirl own;
    GirlEnhance curLevel;

    /// <summary>
    /// TechPointWidth is the horizontal spacing of tech points, and MaxLevel sets how many point
    /// slots each property bar creates.
    /// </summary>
    public float TechPointWidth = 35;
    public int MaxLevel = 10;

    const string UnKnown = "****";
    /// <summary>
    /// Tags passed through Bill.Begin and read back in BillSuccess to tell recruit payments from
    /// upgrade payments.
    /// </summary>
    const int Bill_Recruit = 0;
    const int Bill_Upgrade = 1;
    string chosenStr = "已选定";
    string chooseStr = "选定";

    public UIButton btnRecruit;
    public UIButton btnUpgrade;
    public UIButton btnSelect;

    UILabel selectLabel;
    Transform selectTrans;
    GameObject upgradeObj;
    GameObject selectObj;
    GameObject recruitObj;

    Vector3 centerPos;
    Vector3 selectOrigin;

    Dictionary<int, GirlPropertyFormat> formats;

    public GirlSwitch switcher;
    GirlSave girlSave;
    public Cost cost;

    public SlipData[] slipParts;

    Transform[] obj1 = new Transform[2];
    Transform[] obj2 = new Transform[2];
    TVController.click[] click1 = new TVController.click[2];
    TVController.click[] click2 = new TVController.click[2];

    string unselectSprite = "AnNiuLvChe";
    string selectSprite = "AnNiuHuiSe";

    public override void OnLoad()
    {
        base.OnLoad();
        chosenStr = LanguageManager.Instance.GetText(chosenStr);
        chooseStr = LanguageManager.Instance.GetText(chooseStr);
        Dictionary<int, Girl> table = CsvTable<Girl>.GetTable();
        loader = GirlDataLoader.instance;
        formats = CsvTable<GirlPropertyFormat>.GetTable();
        girlSave = Save.GetGirlData();
        // Both buffers are sized by GirlDataLoader.EnhanceCount and reused on every switch and
        // upgrade.
        differences = new bool[GirlDataLoader.EnhanceCount];
        tempPropertyLvs = new int[GirlDataLoader.EnhanceCount];

        EventDelegate.Add(btnUpgrade.onClick, Upgrade);
        EventDelegate.Add(btnSelect.onClick, Selected);
        EventDelegate.Add(btnRecruit.onClick, Recruit);

        upgradeObj = btnUpgrade.gameObject;
        selectObj = btnSelect.gameObject;
        selectTrans = selectObj.transform;
        selectLabel = selectTrans.FindChild("Label").GetComponent<UILabel>();
        recruitObj = btnRecruit.gameObject;
        // The select button normally sits at its prefab position; the max-level layout moves it to
        // x = 0, where the hidden upgrade and recruit buttons leave it alone.
        selectOrigin = selectTrans.localPosition;
        centerPos = selectOrigin;
        centerPos.x = 0;

        for (int i = 0; i < slipParts.Length; i++)
        {
            slipParts[i].Init();
        }

        // obj1 and click1 hold the left and right switch arrows for remote navigation; obj2 and
        // click2 hold upgrade and select.
        obj1[0] = this.transform.FindChild("GirlSwitch/Left");
        obj1[1] = this.transform.FindChild("GirlSwitch/Right");
        click1[0] = switcher.OnLeft;
        click1[1] = switcher.OnRight;

        obj2[0] = btnUpgrade.transform;
        obj2[1] = btnSelect.transform;
        click2[0] = Upgrade;
        click2[1] = Selected;
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();

        //左右按钮,-1表示不需要用户还原按键状态，一般是第一个不需要
        TVController.AddTVbutton(obj1, click1, false, -1);

        RefreshButton(true);
        // A second check runs 0.5 s later and only re-registers buttons if the active state of
        // select or recruit has changed since.
        Invoke("RefreshButton", 0.5f);
    }

    bool isShowSelected;
    bool isShowBuy;

    void RefreshButton(bool isshow = false)
    {
        // Rebuilds the girl-button navigation only when forced or when the select or recruit
        // visibility changed. Recruit alone registers just that button, select without recruit
        // registers upgrade and select, and any other combination leaves the page empty.
        if (isshow || isShowSelected != btnSelect.gameObject.activeInHierarchy || isShowBuy != btnRecruit.gameObject.activeInHierarchy)
        {
            isShowSelected = btnSelect.gameObject.activeInHierarchy;
            isShowBuy = btnRecruit.gameObject.activeInHierarchy;
            TVController.ClearOneTVbutton((int)TVController.PageState.Page_Girlbutton);

            if (isShowBuy && !isShowSelected)
                TVController.AddOneButton(btnRecruit.transform, Recruit);
            else if (!isShowBuy && isShowSelected)
                TVController.AddTVbutton(obj2, click2);
        }
    }

    bool isCached;
    //选中美女时的状态
    public GameObject lockSign;
    string[] propertyMsgs;
    int index;
    int[] tempPropertyLvs;
    void Cached()
    {
        // Runs once, on first show: the switcher events are hooked up and each property bar builds
        // its tech points.
        if (!isCached)
        {
            isCached = true;
            switcher.OnLoad();
            switcher.switchTo += SwitchTo;
            switcher.checkUnlocked += CheckGirlUnlocked;
            propertyMsgs = new string[properties.Length];

            for (int i = 0; i < properties.Length; i++)
            {
                properties[i].Ready(this);
            }
        }
    }

    void CheckGirlUnlocked(int id)
    {
        bool unlocked = girlSave.unlock.Check(id);
        switcher.Unlock(unlocked);
    }

    public override void OnShow()
    {
        base.OnShow();
        Cached();
        UI3D.instance.Change(HallType.Warehouse);

        Bill.instance.success = BillSuccess;
        switcher.begin = () =>
        {
            // Starting a switch clears the upgrade flag, so Reflesh, the slide callback, will
            // switch to the target girl.
            isSuccessSliped = false;
            SlipEffect.instance.PingPong();
        };
        SlipEffect.instance.Begin(slipParts, Reflesh);
        TVController.SetPageState(TVController.PageState.Page_Girl);
    }

    void OnEnable()
    {
        Tutorial.instance.Enter(this);
        switcher.OnShow(girlSave.selected);
    }

    void Reflesh()
    {
        // When UpgradeSuccess set isSuccessSliped before its ping-pong, the slide callback does
        // not switch girls again; targetID must also be positive.
        if (!isSuccessSliped && switcher.targetID > 0)
        {
            SwitchTo(switcher.targetID);
        }
        isSuccessSliped = false;
    }

    public void SwitchTo(int girlID)
    {
        bool unlock = girlSave.unlock.Check(girlID);
        curGirl = loader.decodeGirls[girlID];
        AudioManager.Instance.PlayAudio(curGirl.data.SE);
        // Level starts at 1 for girls who are not owned, so level - 1 below indexes the first
        // level entry.
        int level = 1;
        string name = unlock ? curGirl.data.Name : UnKnown;
        bool owned = false;

        lockSign.SetActive(!unlock);
        if (!unlock)
        {
            string msgUnlock = UnlockSearch.instance.girl.GetInfo(girlID);
            ShowUnlock(msgUnlock);
            cost.Show((MoneyType)curGirl.data.CostType, curGirl.data.Cost);
        }
        else
        {
            own = girlSave.FindOwn(girlID);
            owned = own != null;
            if (owned)
            {
                level = own.lv;
                bool isMax = own.lv == curGirl.MaxLevel;
                if (isMax)
                {
                    Max();
                }
                else
                {
                    // levels[level - 1] gives the price of the next upgrade; for example, a
                    // level-3 girl reads levels[2].
                    GirlEnhance nextLv = curGirl.levels[level - 1];
                    cost.Show(nextLv.costType, nextLv.cost);
                    Owned(true);
                }

                bool selected = girlSave.selected == girlID;
                PlaySelectEffect(selected);
            }
            else
            {
                cost.Show((MoneyType)curGirl.data.CostType, curGirl.data.Cost);
                Owned(false);
            }
        }

        nameLabel.text = LanguageManager.Instance.GetText(name);
        lvLabel.text = level.ToString();
        // The same entry supplies the effect values shown for the current level.
        GirlEnhance curLv = curGirl.levels[level - 1];

        index = 0;
        // propertyMsgs is filled in the enumeration order of enhances, and each entry is later
        // paired with the property bar at the same position.
        foreach (var info in curLv.enhances)
        {
            string key = formats[info.Key].Detail;
            string message = LanguageManager.Instance.GetText(key);
            //attributs
            propertyMsgs[index] = string.Format(message, info.Value.values[0], info.Value.values[1]);
            ++index;
        }

        for (int i = 0; i < properties.Length; i++)
        {
            // Owned girls show their saved per-property levels; otherwise every bar is filled up
            // to the base level 1.
            properties[i].Load(curGirl.maxes[i], owned ? own.propertyLvs[i] : level, propertyMsgs[i]);
        }

        if (owned)
        {
            HighlightNextLevel(level);
        }

        RefreshButton();
    }

    void RefleshProperties(int curLv)
    {
        // Clamps to MaxLevel - 1 so that levels[curLv] stays in range when called with a maxed
        // level.
        if (curLv >= curGirl.MaxLevel)
        {
            curLv = curGirl.MaxLevel - 1;
        }

        GirlEnhance curLevelInfo = curGirl.levels[curLv];
        index = 0;
        foreach (var info in curLevelInfo.enhances)
        {
            string key = formats[info.Key].Detail;
            string message = LanguageManager.Instance.GetText(key);
            propertyMsgs[index] = string.Format(message, info.Value.values[0], info.Value.values[1]);
            ++index;
        }

        GetUpgradeDifference(curLv);
        int curPropertyLv;
        for (int i = 0; i < properties.Length; i++)
        {
            curPropertyLv = properties[i].lv;
            // Properties whose enhance differs between the two levels gain one point; for example,
            // a bar at 4 whose value changes shows 5.
            curPropertyLv = differences[i] ? curPropertyLv + 1 : curPropertyLv;
            properties[i].Load(curGirl.maxes[i], curPropertyLv, propertyMsgs[i]);
        }

        //needCost
        if (curLv < curGirl.levels.Count)
        {
            var next = curGirl.levels[curLv];
            cost.Show(next.costType, next.cost);
        }

        RefreshButton();
    }

    /// <summary>
    /// Fills temps with the formatted effect texts of girl id at 1-based level lv without touching
    /// the shown girl; temps needs a slot for each enhance. The shared index field is reset and
    /// advanced here as well.
    /// </summary>
    public void Getproperties(int id, int lv, ref string[] temps)
    {
        GirlDecode girl = loader.decodeGirls[id];

        GirlEnhance curLevelInfo = girl.levels[lv - 1];
        index = 0;
        foreach (var info in curLevelInfo.enhances)
        {
            string key = formats[info.Key].Detail;
            temps[index] = String.Format(LanguageManager.Instance.GetText(key), info.Value.values[0], info.Value.values[1]);
            index++;
        }
    }

    public void Upgrade()
    {
        Girl girl = curGirl.data;
        int billId = 0;
        // RMB upgrades look up the GirlBill row keyed by the price amount to get a bill ID; other
        // currencies pass 0.
        if (cost.type == MoneyType.RMB)
        {
            GirlBill row = CsvTable<GirlBill>.GetRow(cost.count);
            billId = row.BillID;
        }
        Bill.instance.Begin(cost.type, cost.count, billId, true, new int[] { Bill_Upgrade });
    }

    bool isSuccessSliped = false;

    void UpgradeSuccess()
    {
        isSuccessSliped = true;
        SlipEffect.instance.PingPong();
        // own.lv still holds the old level here: RefleshProperties reads the next level's entry,
        // and only then is level incremented and saved with the new bar values.
        int level = own.lv;
        RefleshProperties(level);

        level++;
        bool isMax = level >= curGirl.MaxLevel;
        if (!isMax)
        {
            HighlightNextLevel(level);
        }
        else
        {
            Max();
        }
        lvLabel.text = level.ToString();
        for (int i = 0; i < properties.Length; i++)
        {
            // Copies the bar levels, just raised by RefleshProperties, into the reusable buffer
            // for the save record.
            tempPropertyLvs[i] = properties[i].lv;
        }
        girlSave.Record(curGirl.data.ID, level, tempPropertyLvs, isMax);
        AchDispose.RefreshAchDict();
        UIseLoader.SendTongJi("use_Girl");

        RefreshButton();
    }

    //0recruit 1upgrade
    public void Recruit()
    {
        Girl girl = curGirl.data;
        // Girls with a store ID are bought through the store UI, whose callback calls
        // RecruitSuccess directly instead of going through BillSuccess.
        bool onStore = girl.InStoreID > 0;
        if (onStore)
        {
            UIManager.GetUI<UIStore>().Item_buy(girl.InStoreID, () => RecruitSuccess());
        }
        else
        {
            Bill.instance.Begin(cost.type, cost.count, girl.BillID, true, new int[] { Bill_Recruit });
        }
    }

    void BillSuccess(int[] args)
    {
        // args[0] is the tag given to Bill.Begin; any other tag only marks the save as changed.
        switch (args[0])
        {
            case Bill_Recruit: RecruitSuccess(); break;
            case Bill_Upgrade: UpgradeSuccess(); break;
        }
        SaveCheck.Changed();
    }

    public void RecruitSuccess()
    {
        int girlID = curGirl.data.ID;
        girlSave.Own(girlID);

        //统计
        int statisID = girlID;
        Statistics temp = CsvTable<Statistics>.GetRow(statisID);
        if (temp != null)
        {
            UIseLoader.SendTongJi(temp.EventKey);
        }
        own = girlSave.FindOwn(girlID);
        Owned(true);
        // A newly recruited girl is level 1, so her first upgrade price comes from levels[0]; she
        // is then selected at once.
        var lv = curGirl.levels[0];
        cost.Show(lv.costType, lv.cost);
        HighlightNextLevel(1);
        Selected();
        PopNotity.instance.Pop(PopEvent.RecruitSuccess, curGirl.data.Name);
        RefreshButton();
    }

    public void Selected()
    {
        girlSave.selected = curGirl.data.ID;
        PlaySelectEffect(true);
        PopNotity.instance.Pop(PopEvent.WarehouseInfoChanged, new string[0]);
    }

    void PlaySelectEffect(bool isSelected)
    {
        btnSelect.normalSprite = isSelected ? selectSprite : unselectSprite;
        selectLabel.text = isSelected ? chosenStr : chooseStr;
    }

    void HighlightNextLevel(int curLv)
    {
        if (curLv < curGirl.MaxLevel)
        {
            GetUpgradeDifference(curLv);
            for (int i = 0; i < differences.Length; i++)
            {
                if (differences[i])
                {
                    this.properties[i].Highlight();
                }
            }
        }
    }

    bool[] differences;
    public void GetUpgradeDifference(int lv)
    {
        // Compares level lv (levels[lv - 1]) with level lv + 1 (levels[lv]), so lv must be below
        // levels.Count. differences follows the enumeration order of the higher level's enhances,
        // and each of its keys must also exist in the prior level.
        GirlEnhance prior = curGirl.levels[lv - 1];
        GirlEnhance curLevelInfo = curGirl.levels[lv];
        int diffIndex = 0;
        foreach (var info in curLevelInfo.enhances)
        {
            int key = info.Key;
            var priorLvAdditions = prior.enhances[key];
            bool difference = priorLvAdditions.UnEqual(info.Value);
            differences[diffIndex] = difference;
            ++diffIndex;
        }
    }



    /// <summary>
    /// Max-level layout: info, cost, upgrade and recruit are hidden, and the select button is
    /// centred.
    /// </summary>
    void Max()
    {
        info.gameObject.SetActive(false);
        selectTrans.localPosition = centerPos;
        selectObj.SetActive(true);
        upgradeObj.SetActive(false);
        recruitObj.SetActive(false);
        cost.gameObject.SetActive(false);
    }

    void ShowUnlock(string msg)
    {
        info.text = msg;
        info.gameObject.SetActive(true);
        selectObj.SetActive(false);
        upgradeObj.SetActive(false);
        recruitObj.SetActive(false);
    }

    /// <summary>
    /// true shows upgrade and select at the original position, false shows only recruit; cost stays
    /// visible in both cases.
    /// </summary>
    void Owned(bool value)
    {
        info.gameObject.SetActive(false);
        selectTrans.localPosition = selectOrigin;
        recruitObj.SetActive(!value);
        upgradeObj.SetActive(value);
        selectObj.SetActive(value);
        cost.gameObject.SetActive(true);
    }

    public override void OnHide()
    {
        base.OnHide();
        switcher.OnHide();
        SlipEffect.instance.Stop();
        SaveCheck.OnLeaveUI();
    }

}

/// <summary>
/// One property bar made of MaxLevel TechPoint children laid out to the right of start.
/// </summary>
public class UIGirlProperty : MonoBehaviour
{
    public int lv { get { return cur; } }

    TechPoint[] points;
    int cur;
    public Transform start;

    public UILabel boostLabel;

    public void Ready(UIGirl ui)
    {
        int max = ui.MaxLevel;
        points = new TechPoint[max];
        GameObject root = start.gameObject;
        for (int i = 0; i < max; i++)
        {
            GameObject child = NGUITools.AddChild(root, ui.tpPrefab);
            Transform Ctrans = child.transform;
            // With a width of 35, the fourth point (i = 3) sits at x = 105.
            Ctrans.localPosition = i * Vector3.right * ui.TechPointWidth;
            points[i] = child.GetComponent<TechPoint>();
            points[i].OnLoad();
        }
    }

    public void Load(int max, int cur, string msg)
    {
        this.cur = cur;
        for (int i = 0; i < points.Length; i++)
        {
            // Points beyond the girl's maximum are hidden, and points below cur are lit.
            points[i].SetVisible(i<max);
            points[i].Enable(i < cur);
        }
        
        //效果字符串
        boostLabel.text = msg;
    }

    public void Highlight()
    {
        // Marks point cur, the first unlit one, as the next upgrade; cur must be below the number
        // of points.
        int next = cur;
        points[next].SetVisible(true);
        points[next].HighLight();
    }

    public void Upgrade()
    {
        if (cur < points.Length)
            points[cur].Enable(true);
    }
}
