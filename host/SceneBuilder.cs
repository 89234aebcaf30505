using UnityEngine;

/// <summary>
/// Makes what Unity's scene would hold and the code finds rather than loads: the "UI Root" with its
/// "Camera", the main camera, the screen table of UIChange, and the scene singletons that no prefab of
/// the code brings. The singletons are instances of blank prefabs, as the scene would hold them.
/// </summary>
public static class SceneBuilder
{
    /// <summary>Each screen that ChangeTo/JumpTo/DirectShow name, with the UI classes it shows.</summary>
    static readonly string[][] Screens =
    {
        new[] { "Start", "UIStart" },
        new[] { "Main", "UIMain", "UITop" },
        new[] { "Chapters", "UIChapters", "UITop" },
        new[] { "Ready", "UIReady", "UITop" },
        new[] { "Game", "UIGame" },
        new[] { "CarPurchase", "UICarPurchase", "UITop" },
        new[] { "CarUpgrade", "UICarUpgrade", "UITop" },
        new[] { "Girl", "UIGirl", "UITop" },
        new[] { "Store", "UIStore", "UITop" },
    };

    /// <summary>Scene objects whose components set their static instance in Awake/Start.</summary>
    static readonly string[] Singletons =
    {
        "TVController", "WindowPop", "Tutorial", "BulletinLoader", "InfoPopControl", "UIGameControl",
        "SlipEffect", "RobotZoom", "FlyEffect", "UIPreload", "UINotify",
        // the mission toasts, which the race's results begin once the race screen is hidden
        "MPControl",
    };

    /// <summary>The screens' prefabs, saved hidden: UIBase.Show shows only a hidden screen.</summary>
    static readonly string[] HiddenPrefabs =
    {
        "UI/UILoading", "UI/Car/UICarIntro", "UI/Car/UICarDetail", "UI/Car/UICarPurchase",
        "UI/Car/MaxUpgradePopup", "UI/Car/UICarUpgrade", "UI/UIGame", "UI/UIReady",
        "UI/Achievements/AchUIMgr", "UI/UITop", "UI/Chapter/UIChapters", "UI/Game/PauseMenu",
        "UI/Result/UISettleSuccess", "UI/Result/UISettleFail", "UI/Result/UIRevive", "UI/Result/UIFailGuide",
        "UI/Result/UITrialPopup", "UI/Result/UISalePopup", "UI/Result/UIGiftPay", "UI/Girls/UIGirl",
        "UI/Store/UISinglePopup", "UI/Store/UIBagPopup", "UI/Main/UIKeFuPopup", "UI/Store/UIExchange",
        "UI/Store/UIStore", "UI/UISettings", "UI/Login/UILogin", "UI/UIMain", "UI/Main/UIBulletin",
        "UI/UIStart", "UI/UIQuitDialog", "UI/UIQuickPayment", "UI/UIGirlMgr", "UI/Mission/MissionUIMgr",
        "QuDao/AiPai/UIAiPai", "UI/Plot/Aside", "UI/Plot/Ask", "UI/Plot/DialogueUI", "UI/Plot/DialogueUI_Short",
    };

    /// <summary>Singletons of the race, that sit in the race screen's prefab.</summary>
    static readonly string[] RaceSingletons = { "GirlVoiceControl", "BuffHintControl" };

    /// <summary>The component of a blank prefab, to give it the values the prefab would hold.</summary>
    static T Prefab<T>(string path) where T : Component
    {
        return ((GameObject)Resources.Load(path)).GetComponent<T>();
    }

    /// <summary>Blank children of a prefab's object, name0, name1 ... (or from the first number given),
    /// each with the component T, for an array the prefab fills with them.</summary>
    static T[] Children<T>(Component owner, string name, int count, int first = 0) where T : Component
    {
        T[] children = new T[count];
        for (int i = 0; i < count; i++)
        {
            children[i] = owner.transform.Find(name + (first + i)).GetComponent<T>();
        }
        return children;
    }

    /// <summary>What a prefab's button runs when tapped, as its onClick list holds it.</summary>
    static void OnClick(GameObject button, EventDelegate.Callback call)
    {
        EventDelegate.Add(button.GetComponent<UIButton>().onClick, call);
    }

    public static void Build()
    {
        GameObject root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        GameObject uiCamera = new GameObject("Camera");
        uiCamera.transform.parent = root.transform;
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<UICamera>();

        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();

        // UIChange reads its fades and its table in Awake and later: set them before it wakes
        GameObject control = new GameObject("UIControl");
        control.SetActive(false);
        control.transform.parent = root.transform;
        UIChange change = control.AddComponent<UIChange>();
        change.optionIn = new FadeOption { src = 0, des = 1, duration = 0.3f };
        change.optionOut = new FadeOption { src = 1, des = 0, duration = 0.3f };
        change.UIs = new UI[Screens.Length];
        for (int i = 0; i < Screens.Length; i++)
        {
            string[] parts = new string[Screens[i].Length - 1];
            System.Array.Copy(Screens[i], 1, parts, 0, parts.Length);
            change.UIs[i] = new UI { name = Screens[i][0], parts = parts };
        }
        control.SetActive(true);

        // the race's countdown, a picture for each of 3, 2, 1 and go
        Prefab<UIGameControl>("UIGameControl").readyGo.pics = new[] { "Num3", "Num2", "Num1", "Go" };

        // the tutorial's arrow hint sits on its own object, where its tip (UITip) finds it
        Tutorial tutorial = Prefab<Tutorial>("Tutorial");
        tutorial.aHint = tutorial.GetComponent<ArrowHint>();

        foreach (string name in Singletons)
        {
            GameObject go = (GameObject)Object.Instantiate(Resources.Load(name));
            go.name = name;
            go.transform.parent = uiCamera.transform;
        }

        foreach (string path in HiddenPrefabs)
        {
            ((GameObject)Resources.Load(path)).SetActive(false);
        }

        // the story screens, whose prefabs are not named after their component
        Prefab<AsideUI>("UI/Plot/Aside");
        AskUI ask = Prefab<AskUI>("UI/Plot/Ask");
        // the ask screen's two choice buttons, under the labels that show the choices
        ask.AskBtn = Children<UIButton>(ask, "BackGround/Ask_", 2, 1);
        // the talk screens: the line's label first under their background (Monologue writes the line into
        // the first label there), ahead of the speaker's name
        foreach (string path in new[] { "UI/Plot/DialogueUI", "UI/Plot/DialogueUI_Short" })
        {
            Transform background = Prefab<DialogueUI>(path).transform.Find("BackGround");
            background.Find("Line").GetComponent<UILabel>();
            background.Find("Name").GetComponent<UILabel>();
        }

        // the showroom's halls, with the models of their backgrounds
        UI3D showroom = ((GameObject)Object.Instantiate(Resources.Load("UI3D"))).GetComponent<UI3D>();
        showroom.halls = new[]
        {
            new HallInfo { type = HallType.Warehouse, modelId = 71 },
            new HallInfo { type = HallType.Exhibition, modelId = 72 },
            new HallInfo { type = HallType.Normal, modelId = 71 },
        };

        // the chapter screen's story choice, with its two factions, and its medal hint's chests, one for each
        // reward of a medal
        UIChapters chapters = Prefab<UIChapters>("UI/Chapter/UIChapters");
        chapters.choose.sets = new[] { new FactionSet { faction = FactionType.Autobots }, new FactionSet { faction = FactionType.Destron } };
        chapters.cupHint.chests = Children<UISprite>(chapters.cupHint, "Chest", 4);

        // the girl screen's property rows, one for each of the three bonuses of a girl
        UIGirl girls = Prefab<UIGirl>("UI/Girls/UIGirl");
        girls.properties = Children<UIGirlProperty>(girls, "Properties/Property", GirlDataLoader.EnhanceCount);

        // the Ready screen's girl, with a row for each of her three bonuses
        UIReady ready = Prefab<UIReady>("UI/UIReady");
        GirlHeadPart readyGirl = ready.headPart;
        readyGirl.properties = Children<UILabel>(readyGirl, "Properties/Property", GirlDataLoader.EnhanceCount);

        // the exchange screen's offers, one for each coin or diamond pack of the store
        UIExchange exchange = Prefab<UIExchange>("UI/Store/UIExchange");
        exchange.items = Children<ExchangeItem>(exchange, "Items/Item", 6);

        // the top bar's groups: the hub's own buttons, and the other screens' back button
        UITop top = Prefab<UITop>("UI/UITop");
        top.main = top.transform.Find("Main").gameObject;
        top.other = top.transform.Find("Normal").gameObject;

        // the hub's buttons, each taking taps through its box collider
        Transform hub = Prefab<UIMain>("UI/UIMain").transform;
        foreach (string path in new[] { "Left/Achievements", "Left/Login", "Left/Mission", "Bottom/BuyCar", "Bottom/Upgrade", "Bottom/Girls", "Bottom/Store", "Bottom/Play" })
        {
            Transform button = hub.Find(path);
            button.gameObject.AddComponent<UIButton>();
            button.gameObject.AddComponent<BoxCollider>();
        }

        // the sign-in screen's seven days, each showing the SignReward row of its id
        Transform days = Prefab<UILogin>("UI/Login/UILogin").signReward.group;
        for (int i = 0; i < 7; i++)
        {
            days.GetChild(i).GetComponent<UISignGrid>().id = i + 1;
        }

        // the achievement list: a scroll view with a grid of rows 130 apart that scrolls up and down (the
        // grid finds its panel and scroll view from itself up), each row's reward button taking taps
        // through the row's box collider
        AchUIMgr achievements = Prefab<AchUIMgr>("UI/Achievements/AchUIMgr");
        Transform list = achievements.transform.Find("Scroll View");
        achievements.achMove = list.GetComponent<AchMove>();
        achievements.Grid = list.Find("Grid").GetComponent<UIWrapContent>();
        achievements.Grid.itemSize = 130;
        achievements.Grid.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
        achievements.achMove.AchItemComp = Children<AchItem>(achievements.Grid, "Item", 5);
        foreach (AchItem row in achievements.achMove.AchItemComp)
        {
            row.Box = row.GetRewardBtn.gameObject.AddComponent<BoxCollider>();
        }

        // the race screen's item buttons, one for each item the player carries
        UIGame race = Prefab<UIGame>("UI/UIGame");
        race.handChange.items = Children<UIItem>(race.handChange, "Item", 3);

        // the standing girls of the girl screen: a skin of Uni2D sprites, and their hidden field left empty
        foreach (string path in new[] { "Girls/Lily/NaviGirl", "Girls/Rose/NaviGirl" })
        {
            NaviGirl girl = Prefab<NaviGirl>(path);
            Object.DestroyImmediate(girl.mtrans.parent.gameObject);
            girl.mtrans = null;
            girl.transform.Find("Skin/Body").GetComponent<Uni2DSprite>();
        }

        // the showroom's car models, on the layer whose drag turns the car
        foreach (string car in new[] { "Car_Red", "Car_Blue", "Car_Bee" })
        {
            ((GameObject)Resources.Load(car)).layer = LayerMask.NameToLayer("Car");
        }

        // the taps that the hub's, the garage's and the girl screen's buttons send to their screens
        OnClick(hub.Find("Bottom/BuyCar").gameObject, () => UIManager.GetUI<UIMain>().NaviToBuyCar());
        OnClick(hub.Find("Bottom/Upgrade").gameObject, () => UIManager.GetUI<UIMain>().NaviToUpgrade());
        OnClick(hub.Find("Bottom/Girls").gameObject, () => UIManager.GetUI<UIMain>().NaviToGirlUI());
        OnClick(hub.Find("Bottom/Play").gameObject, () => UIManager.GetUI<UIMain>().NaviToChapters());
        OnClick(hub.Find("Bottom/Store").gameObject, () => UIManager.GetUI<UIMain>().NaviToStore());
        OnClick(hub.Find("Left/Achievements").gameObject, () => UIManager.GetUI<UIMain>().ShowAchieve());
        OnClick(hub.Find("Left/Login").gameObject, () => UIManager.GetUI<UIMain>().ShowLoginBonus());
        OnClick(hub.Find("Left/Mission").gameObject, () => UIManager.GetUI<UIMain>().ShowMissionUI());
        OnClick(chapters.transform.Find("Bottom/Continue").gameObject, () => UIManager.GetUI<UIChapters>().Continue());
        OnClick(ready.transform.Find("Right/BeginRaceBtn").gameObject, () => UIManager.GetUI<UIReady>().Game());
        OnClick(ready.transform.Find("Right/UpgradeBtn").gameObject, () => UIManager.GetUI<UIReady>().EnterUpgradeUI());
        OnClick(Prefab<UICarPurchase>("UI/Car/UICarPurchase").sell.buyBtn, () => UIManager.GetUI<UICarPurchase>().sell.Purchase());
        CarUpgradePart upgrade = Prefab<UICarUpgrade>("UI/Car/UICarUpgrade").upgrade;
        OnClick(upgrade.btnOneLevel, () => UIManager.GetUI<UICarUpgrade>().upgrade.UpgradeOneLv());
        OnClick(upgrade.btnMax, () => UIManager.GetUI<UICarUpgrade>().upgrade.UpgradeToMax());
        OnClick(girls.transform.Find("GirlSwitch/Left").gameObject, () => UIManager.GetUI<UIGirl>().switcher.OnLeft());
        OnClick(girls.transform.Find("GirlSwitch/Right").gameObject, () => UIManager.GetUI<UIGirl>().switcher.OnRight());

        // the taps of the settings, the exchange and the customer-service popups and of the top bar's exchange
        Transform settings = Prefab<UISettings>("UI/UISettings").transform;
        OnClick(settings.Find("Back/InnerBack/Btn_Help").gameObject, () => UIManager.GetUI<UISettings>().OnHelp());
        OnClick(settings.Find("Back/InnerBack/Btn_About").gameObject, () => UIManager.GetUI<UISettings>().OnAbout());
        OnClick(settings.Find("Close").gameObject, () => UIManager.GetUI<UISettings>().Close());
        OnClick(exchange.transform.Find("Back/Close").gameObject, () => UIManager.GetUI<UIExchange>().Close());
        OnClick(top.transform.Find("Right/Exchange").gameObject, () => UIManager.GetUI<UITop>().OpenExchange());
        OnClick(Prefab<UIKeFuPopup>("UI/Main/UIKeFuPopup").transform.Find("Btn_Get").gameObject, () => UIManager.GetUI<UIKeFuPopup>().GetGift());

        // the taps of the race screen's pause and view buttons and of the revive offer's revive and skip
        OnClick(race.transform.Find("AnchorRT/Pause").gameObject, () => UIManager.GetUI<UIGame>().ShowPauseMenu());
        OnClick(race.transform.Find("AnchorRT/ChangeAspect").gameObject, () => UIManager.GetUI<UIGame>().ChangeAspect());
        UIRevive revive = Prefab<UIRevive>("UI/Result/UIRevive");
        OnClick(revive.bounceGroup.gameObject, () => UIManager.GetUI<UIRevive>().Revive());
        OnClick(revive.transform.Find("Btn_Skip").gameObject, () => UIManager.GetUI<UIRevive>().Skip());

        // the failed race's results offer the gift pack among their buttons
        Prefab<UISettleFail>("UI/Result/UISettleFail").btns.transform.Find("QuickBuy").gameObject.AddComponent<QuickBuy>();

        GameObject racePrefab = (GameObject)Resources.Load("UI/UIGame");

        // the race screen's steering buttons, left and right
        CarOperate operate = racePrefab.AddComponent<CarOperate>();
        operate.leftBtn = racePrefab.transform.Find("AnchorLB/BtnLeft").gameObject;
        operate.rightBtn = racePrefab.transform.Find("AnchorRB/BtnRight").gameObject;

        foreach (string name in RaceSingletons)
        {
            ((GameObject)Resources.Load(name)).transform.parent = racePrefab.transform;
        }

        // the pause menu pops in as a whole
        PauseMenu pause = Prefab<PauseMenu>("UI/Game/PauseMenu");
        pause.group = pause.gameObject;

        // the item buttons' layout places the girl's speech bubble, the one her voice speaks through
        race.handChange.voiceGirl = Prefab<GirlVoiceControl>("GirlVoiceControl").pop;

        // the item buttons' and the speed's two places, bottom left and bottom right, that the hand switches
        race.handChange.anchorL.localPosition = new Vector3(-420, -220, 0);
        race.handChange.anchorR.localPosition = new Vector3(420, -220, 0);

        // the girl's bubble, hidden until she speaks: her line pops in, stays 2 s and floats off
        race.handChange.voiceGirl.group.SetActive(false);
        race.handChange.voiceGirl.msgEffect.showTime = 2f;
        race.handChange.voiceGirl.msgEffect.tps = new[]
        {
            new TweenParams { step = ExtendStep.In, duration = 0.3f },
            new TweenParams { step = ExtendStep.Move, duration = 0.5f },
        };

        // the buff hints: an icon for each buff that shows one (nitro, shield, magnet), in three slots in a row
        BuffHintControl hints = Prefab<BuffHintControl>("BuffHintControl");
        hints.datas = new[]
        {
            new BuffHintData { id = 6, img = "Icon_Nitrogen" },
            new BuffHintData { id = 1006, img = "Icon_Nitrogen" },
            new BuffHintData { id = 7, img = "Icon_Shield" },
            new BuffHintData { id = 1003, img = "Icon_Shield" },
            new BuffHintData { id = 1005, img = "Icon_Magnet" },
        };
        Transform[] slots = Children<Transform>(hints.roomParent, "Room", 3);
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].localPosition = new Vector3(i * 80, 0, 0);
        }
    }
}
