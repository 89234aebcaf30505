using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game for a test as host/ does, but behind the licence check: the scene from host's
/// SceneBuilder, Main added disabled (its Start, with the key check, never runs), and the steps that
/// Main.Start runs after the check. Then frames run until the title screen is up. A start is a new
/// process: run the test step that boots through NewProcess.Run.
/// </summary>
public static class Boot
{
    /// <summary>A start on a fresh save (a new persistent data folder), or on the save the last start left.</summary>
    public static Main Start(bool freshSave = true)
    {
        if (freshSave)
        {
            string dir = Path.Combine(Path.GetTempPath(), "ttbc3d-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
        }
        SceneBuilder.Build();
        GameObject go = new GameObject("Main");
        Main main = go.AddComponent<Main>();
        main.enabled = false;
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

    /// <summary>The title's start button pressed as a player does: the first press plays the intro, which
    /// brings the button back, and the second enters.</summary>
    public static void PressStart()
    {
        UIStart title = UIManager.GetUI<UIStart>();
        Tap(title.btn_Start);
        Xunit.Assert.True(RunUntil(() => title.btn_Start.gameObject.activeInHierarchy));
        Tap(title.btn_Start);
    }

    /// <summary>On a save past the opening race, the title's two presses lead to the hub.</summary>
    internal static UIMain EnterHub()
    {
        Save.GetGKData().firstEnter = false;
        PressStart();
        UIMain hub = UIManager.GetUI<UIMain>();
        Xunit.Assert.True(RunUntil(() => hub.InShowing()));
        Engine.RunSeconds(1);
        return hub;
    }

    /// <summary>A tap on a widget: NGUI's OnClick message to its object, then a frame.</summary>
    public static void Tap(Component widget)
    {
        widget.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Engine.Step();
    }

    /// <summary>Runs frames until the condition holds, the player tapping the talk on screen each second.</summary>
    public static bool ReadUntil(Func<bool> condition, float seconds = 60f)
    {
        for (int i = 0; i < seconds / Engine.FrameTime; i++)
        {
            if (condition()) return true;
            if (i % 30 == 29 && DialogueManager.Instance.CurDialogueList.Count > 0)
            {
                EasyTouch.RaiseSimpleTap(new Gesture { pickObject = DialogueManager.Instance.CurDialogueList[0].DialogueObj });
            }
            Engine.Step();
        }
        return condition();
    }

    /// <summary>Runs frames until the condition holds (at most the given seconds of game time).</summary>
    public static bool RunUntil(Func<bool> condition, float seconds = 30f)
    {
        for (int i = 0; i < seconds / Engine.FrameTime; i++)
        {
            if (condition()) return true;
            Engine.Step();
        }
        return condition();
    }

    /// <summary>A copy of the game's data whose files the test changes, and the setting that points the game at it.</summary>
    internal static string CopyData()
    {
        string from = Application.dataPath;
        string dir = Path.Combine(Path.GetTempPath(), "ttbc3d-tests", "data-" + Guid.NewGuid().ToString("N"));
        foreach (string part in new[] { "StreamingAssets", "Resources" })
        {
            foreach (string file in Directory.GetFiles(Path.Combine(from, part), "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(dir, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
        }
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        return dir;
    }

    internal static void DropData(string dir)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
        Directory.Delete(dir, true);
    }
}
