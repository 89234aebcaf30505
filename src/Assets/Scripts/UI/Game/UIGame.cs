/*
 * Runs the in-race HUD: binds each owned prop from the saved pack to an item slot, routes item use
 * and purchase to PackData, shows speed, coins and the race goal, and handles pause, restart and
 * quit through the pause menu and WindowPop. UIGameControl calls ReadyRace during the start
 * countdown and RaceNow when it ends. OnShow reloads counts and the goal for the current chapter
 * each time the HUD appears. Pausing is mirrored in the static isPause, the race timer and Main.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGame : UIBase
{
    const float Invilid = 0.5f;
    UILabel speed;
    int aspectType;
    public int aspectKind = 2;

    public UILabel coinsLabel;
    public HandChange handChange;
    public UIRaceGoal goal;
    [HideInInspector] public ReadyGO readyGo;
    Dictionary<int, UIItem> items;
    PackData pack;
    UIItem usingItem;

    [HideInInspector] public PauseMenu pauseMenu;
    public RaceProgress progress;
    public OvertakeHint otHint;
    public GameObject winOption;
    bool isInTutorial = false;
    public UISwitch vibSwitch;
    bool isVibLoad;
    Transform changeAsp;
    Transform pauseTrans;
    BoxCollider pause_box;
    BoxCollider chang_box;
    public BoxCollider left_box;

    public float past
    {
        get { return goal.timing.past; }
    }

    /// <summary>
    /// Slots are filled in the order pack.CommonProps enumerates, so handChange.items needs at
    /// least as many entries as there are common props. A prop with an empty Value gets a buff time
    /// equal to its CD; otherwise the buff time comes from the Buff row whose ID is that Value.
    /// </summary>
    public override void OnLoad()
    {
        base.OnLoad();
        Dictionary<int, Prop> dict = CsvTable<Prop>.GetTable();
        pack = Save.GetPackData();
        //初始化item
        items = new Dictionary<int, UIItem>();

        int id;
        float cd;
        int con = 0;
        bool noValue = false;
        float buffTime;
        foreach (KeyValuePair<string, int> item in pack.CommonProps)
        {
            id = int.Parse(item.Key);
            Prop d = dict[id];
            int imgID = d.ImgID;
            string imgName = CsvTable<Img>.GetRow(imgID).Name;
            cd = d.CD;
            string value = d.Value;
            noValue = string.IsNullOrEmpty(value);
            if (noValue)
            {
                buffTime = cd;
            }
            else
            {
                buffTime = CsvTable<Buff>.GetRow(int.Parse(value)).BuffTime;
            }
            handChange.items[con].FirstLoad(d.ID, imgName, cd, buffTime);
            handChange.items[con].bought += UIGame_bought;
            handChange.items[con].used += UIGame_used;
            items.Add(id, handChange.items[con]);
            con++;
        }
        if (speed == null)
        {
            speed = handChange.speedGroup.FindChild("Value").GetComponent<UILabel>();
        }
        goal.timing.over += TimeOver;
        otHint.OnLoad();
        pauseMenu = UIManager.GetUI<PauseMenu>();
        PauseMenu.Listen(pauseMenu.btn_restart, Restart);
        PauseMenu.Listen(pauseMenu.btn_quit, Quit);
        PauseMenu.Listen(pauseMenu.btn_continue, Continue);
        // Tracks whether the tutorial is active on this UI, which decides whether pausing saves
        // and restores the level's own pause state.
        Tutorial.cold += delegate(string ui, bool value)
        {
            if (ui == "UIGame")
            {
                isInTutorial = value;
            }
        };

        vibSwitch.LoadStart(Save.GetSettingsData().isVibOn);
        // isSwitch mirrors the saved setting so the first toggle flips it from the right starting
        // value.
        isSwitch = Save.GetSettingsData().isVibOn;
        vibSwitch.switched += delegate(bool state)
        {
            VibSwitch();
        };
        changeAsp = transform.FindChild("AnchorRT/ChangeAspect");
        pauseTrans = transform.FindChild("AnchorRT/Pause");
        pause_box = pauseTrans.GetComponent<BoxCollider>();
        chang_box = changeAsp.GetComponent<BoxCollider>();
        left_box = transform.FindChild("AnchorLB/BtnLeft").GetComponent<BoxCollider>();
    }
    public bool getControllerEnable()
    {
        return left_box.enabled;
    }
    bool isSwitch = false;

    /// <summary>
    /// Vibrates once only when turning vibration on, then stores the new state in settings.
    /// </summary>
    void VibSwitch()
    {
        isSwitch = !isSwitch;
        if (isSwitch)
        {
            ToolDispose.Vibrate(true);
        }
        Save.GetSettingsData().isVibOn = isSwitch;
    }

    /// <summary>
    /// On a successful use, the used slot starts its own cooldown inside UsedSuccess, and every
    /// other slot enters a countdown for the used item's buff time, which lengthens a running
    /// countdown only when longer. PropManager then applies the prop.
    /// </summary>
    void UIGame_used(int id)
    {
        bool success = pack.UseProp(id);
        if (success)
        {
            usingItem = items[id];
            usingItem.UsedSuccess(pack.CommonProps[id.ToString()]);
            for (int i = 0; i < handChange.items.Length; i++)
            {
                tempItem = handChange.items[i];
                if (tempItem.id != id)
                {
                    tempItem.EnterCountdown(usingItem.buffTime);
                }
            }
            PropManager.UseProp(id);
        }
    }
    UIItem tempItem;
    /// <summary>
    /// Buys one unit with diamonds at the slot's current price; the slot then doubles its price in
    /// BoughtSuccess.
    /// </summary>
    void UIGame_bought(int id, int cost)
    {
        bool success = pack.BuyProp(id, 1, MoneyType.Diamond, cost);
        if (success)
        {
            items[id].BoughtSuccess(pack.CommonProps[id.ToString()]);
        }
    }

    void TimeOver()
    {
        EventManager.TriggerEvent(EventKey.TimeOver, false);
    }

    public void TimerPause(bool value)
    {
        goal.timing.Pause(value);
    }

    /// <summary>
    /// Shown at half alpha without input focus while the start countdown plays.
    /// </summary>
    public void ReadyRace()
    {
        Show();
        UIFocus.instance.On(this, false);
        GetComponent<UIWidget>().alpha = 0.5f;
    }

    /// <summary>
    /// Restores focus and full alpha, re-enables quitting, starts the timer and announces the race
    /// start.
    /// </summary>
    public void RaceNow()
    {
        UIFocus.instance.On(this, true);
        isInTutorial = false;
        Tutorial.instance.Enter(this);
        GetComponent<UIWidget>().alpha = 1;
        BanQuit(false);
        goal.Begin();
        EventManager.TriggerEvent(EventKey.BeginRace, false);
    }

    /// <summary>
    /// Runs each time the HUD is shown: the HotWheels slot has its cooldown shortened by the girl's
    /// SprintCd percentage, every slot's count and diamond price are reset from the pack, and the
    /// goal and timer are loaded from the current chapter's level data. Chapter and ready screens
    /// are hidden if still open.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        handChange.UpdateOperateMode();
        ToolLog.Log(LogUser.MIVIVEX, "game ui showed! ");
        speed.text = "0";
        for (int i = 0; i < handChange.items.Length; i++)
        {
            int id = handChange.items[i].id;
            string itemID = id.ToString();

            if (id == HotWheels) //HotWheels技能cd缩减
            {
                UIItem item = handChange.items[i];
                item.DecreaseCDTime(GirlDispose.Instance.girlAtbs.SprintCd);
            }

            int count = pack.CommonProps[itemID];
            handChange.items[i].Ready(count);
        }
        coinsLabel.text = "0";
        int chapterID = RaceLevel.instance.id;
        GKObject gkObj = GKManager.GetGKObject(chapterID);
        string typeName = GKDispose.GetGKTypeName(gkObj.gkType);
        goal.OnLoad(gkObj.gkType, typeName, gkObj.GameTime, gkObj.targetCount);
        winOption.SetActive(true);

        TVController.SetPageState(TVController.PageState.Page_Gaming);
        UIChapters ui_chapter = UIManager.GetUI<UIChapters>();
        if (ui_chapter.InShowing())
        {
            ui_chapter.Hide();
        }
        UIReady ui_ready = UIManager.GetUI<UIReady>();
        if (ui_ready.InShowing())
        {
            ui_ready.Hide();
        }
    }
    const int HotWheels = 1001002;
    /// <summary>
    /// Registers each item slot and the pause button for TV controller navigation.
    /// </summary>
    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        for (int i = 0; i < handChange.items.Length; i++)
        {
            TVController.AddOneButton(handChange.items[i].transform, handChange.items[i].UseItem);
        }
        TVController.AddOneButton(pauseTrans, ShowPauseMenu);
    }

    public override void OnHide()
    {
        base.OnHide();
        progress.OnHide();
        goal.OnHide();
        handChange.Reset();
        otHint.Reset();
    }

    public void UpdateSpeed(ref int value)
    {
        speed.text = value.ToString();
    }

    /// <summary>
    /// Toggles the camera between aspect 0 and 1, ignoring the call while the button's collider is
    /// disabled.
    /// </summary>
    public void ChangeAspect()
    {
        if (!chang_box.enabled) { return; }
        aspectType++;
        aspectType %= 2;
        CamerFollow.ChangeCamer(aspectType);
    }

    /// <summary>
    /// Ignores requests while the menu is already open or the pause button is disabled or inactive.
    /// In a tutorial the level's current pause state is saved first so Continue can restore it.
    /// </summary>
    public void ShowPauseMenu()
    {
        if (pauseMenu.isEnabled) { return; }
        if (!pause_box.enabled) { return; }
        if (!pause_box.gameObject.activeInHierarchy) { return; }
        if (isInTutorial)
        {
            gkPauseState = GKManager.GKInPause();
        }

        WindowPop.instance.PopIn(pauseMenu.group);
        Pause();
    }

    void Pause()
    {
        Pause(true);
    }
    private bool gkPauseState;
    public static bool isPause { get; private set; }

    public void Pause(bool value)
    {
        isPause = value;
        goal.timing.Pause(value);
        Main.Puase(value);
    }

    /// <summary>
    /// Continue runs before hiding so the game is unpaused and the menu popped before the same
    /// level reloads.
    /// </summary>
    public void Restart()
    {
        UIManager.GetUI<UILoading>().Show();
        Continue();
        readyGo.Stop();
        Hide();
        SceneManager.LevelScene();
        SceneManager.EnterScene(RaceLevel.instance.id);
    }

    /// <summary>
    /// In a tutorial, the saved level pause state is handed back to GKManager and then cleared.
    /// </summary>
    public void Continue()
    {
        Pause(false);
        if (isInTutorial)
        {
            GKManager.GKPause(gkPauseState, false);
            gkPauseState = false;
        }
        WindowPop.instance.PopOut();
    }

    /// <summary>
    /// Quiting runs as the callback passed to UIChange.LoadAys.
    /// </summary>
    public void Quit()
    {
        UIChange.instance.LoadAys(Quiting);
    }

    /// <summary>
    /// Refreshes achievements, unpauses and closes the menu, stops the countdown, then moves from
    /// the race to the ready screen.
    /// </summary>
    void Quiting()
    {
        AchDispose.RefreshAchDict();
        Continue();
        readyGo.Stop();
        UIChange.DirectShow("Game", false);
        UIChange.instance.RaceToReady();
    }

    bool IsItemEnableIn(int itemID, int missionID)
    {
        return true;
    }

    public void UpdateCollectedCoins(ref int value)
    {
        coinsLabel.text = value.ToString();
    }

    public void BanQuit(bool value)
    {
        pauseMenu.BanQuit(value);
    }
}
