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

    /// <summary>Singletons of the race, that sit in the race screen's prefab.</summary>
    static readonly string[] RaceSingletons = { "GirlVoiceControl", "BuffHintControl", "MPControl" };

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

        foreach (string name in Singletons)
        {
            GameObject go = (GameObject)Object.Instantiate(Resources.Load(name));
            go.name = name;
            go.transform.parent = uiCamera.transform;
        }

        GameObject racePrefab = (GameObject)Resources.Load("UI/UIGame");
        foreach (string name in RaceSingletons)
        {
            ((GameObject)Resources.Load(name)).transform.parent = racePrefab.transform;
        }
    }
}
