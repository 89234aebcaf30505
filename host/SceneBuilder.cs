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
    static readonly string[] RaceSingletons = { "GirlVoiceControl", "BuffHintControl", "MPControl" };

    /// <summary>The component of a blank prefab, to give it the values the prefab would hold.</summary>
    static T Prefab<T>(string path) where T : Component
    {
        return ((GameObject)Resources.Load(path)).GetComponent<T>();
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

        // the race's countdown, one sprite for each of its four sounds
        Prefab<UIGameControl>("UIGameControl").readyGo.pics = new[] { "3", "2", "1", "GO" };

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
        Prefab<AskUI>("UI/Plot/Ask");
        Prefab<DialogueUI>("UI/Plot/DialogueUI_Short");

        // the showroom's halls, with the models of their backgrounds
        UI3D showroom = ((GameObject)Object.Instantiate(Resources.Load("UI3D"))).GetComponent<UI3D>();
        showroom.halls = new[]
        {
            new HallInfo { type = HallType.Warehouse, modelId = 71 },
            new HallInfo { type = HallType.Exhibition, modelId = 72 },
            new HallInfo { type = HallType.Normal, modelId = 71 },
        };

        // the chapter screen's story choice, with its one faction
        Prefab<UIChapters>("UI/Chapter/UIChapters").choose.sets = new[] { new FactionSet { faction = FactionType.Autobots } };

        // the chapter screen's hint of a cup's chests, a sprite for each chest a level can give
        CupRewardHint cupHint = Prefab<UIChapters>("UI/Chapter/UIChapters").cupHint;
        cupHint.chests = new UISprite[4];
        for (int i = 0; i < cupHint.chests.Length; i++)
        {
            cupHint.chests[i] = cupHint.transform.Find("Chest" + i).GetComponent<UISprite>();
        }

        // the race screen's item buttons, one for each item the player carries
        UIGame race = Prefab<UIGame>("UI/UIGame");
        race.handChange.items = new UIItem[3];
        for (int i = 0; i < race.handChange.items.Length; i++)
        {
            race.handChange.items[i] = race.handChange.transform.Find("Item" + i).GetComponent<UIItem>();
        }

        GameObject racePrefab = (GameObject)Resources.Load("UI/UIGame");

        // the race screen's steering buttons, left and right
        CarOperate operate = racePrefab.AddComponent<CarOperate>();
        operate.leftBtn = racePrefab.transform.Find("AnchorLB/BtnLeft").gameObject;
        operate.rightBtn = racePrefab.transform.Find("AnchorRB/BtnRight").gameObject;

        foreach (string name in RaceSingletons)
        {
            ((GameObject)Resources.Load(name)).transform.parent = racePrefab.transform;
        }
    }
}
