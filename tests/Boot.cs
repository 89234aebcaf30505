using UnityEngine;

/// <summary>
/// Starts the game for a test as host/ does, but behind the licence check: the scene from host's
/// SceneBuilder, Main added disabled (its Start, with the key check, never runs), and the steps that
/// Main.Start runs after the check. Then frames run until the title screen is up.
/// </summary>
public static class Boot
{
    public static Main Start()
    {
        Engine.Reset();
        SceneBuilder.Build();
        GameObject go = new GameObject("Main");
        go.SetActive(false);
        Main main = go.AddComponent<Main>();
        main.enabled = false;
        go.SetActive(true);
        Main.Instance = main;

        Config.canShowErr = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        UIManager.Instance.Init();
        UIGlobal.AdaptiveUI();
        UIManager.Instance.DoLoadUI("UI/UILoading", false);
        UIManager.GetUI<UILoading>().Show();
        MainAsset.LoadMainAsset();
        main.InvokeRepeating("UpdateNpcBirh", 1, 3);
        Config.canTransform = true;

        Engine.Run(60);
        return main;
    }
}
