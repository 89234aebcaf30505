using System;
using UnityEngine;
using Xunit;

/// <summary>The title screen, the opening race of a fresh save, the hub, and going back and quitting (A1-A4).</summary>
public class FrontEndTests
{
    /// <summary>A press of a key of the remote (the key script hands it on to TVController), and the time until
    /// the next press (TVController takes a second press of the same arrow after 0.6 s).</summary>
    internal static void Press(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Run(20);
    }

    internal static void PressStartTwice()
    {
        Boot.PressStart();
    }

    /// <summary>A start on the save that <see cref="LaterSave"/> left, up to the hub.</summary>
    internal static UIMain StartInTheHub()
    {
        Boot.Start(false);
        PressStartTwice();
        UIMain main = UIManager.GetUI<UIMain>();
        Assert.True(Boot.RunUntil(() => main.InShowing() && UIManager.GetUI<UITop>().InShowing()));
        Engine.Run(15);
        return main;
    }

    /// <summary>A save as the game leaves it some races later: the opening race, today's sign-in, level 1-2 won
    /// with silver (15 overtakes), which opened 1-3 and unlocked car 2, car 2 bought and the reward of that
    /// achievement taken, a girl recruited and sent along.</summary>
    internal static void LaterSave()
    {
        Boot.Start();
        Save.GetGKData().firstEnter = false;
        Save.GetLoginData().lastQuit = DateTime.Now.ToShortDateString();
        GKObject won = GKManager.GetGKObject(1002);
        won.active = true;
        won.SetMaxLevel(GKRewardLevel.silver);
        won.maxGrade = 15;
        GKManager.SetGKActive(1003);
        Save.GetCarData().unlock.Now(2);
        Save.GetCarData().Own(2);
        Save.GetAchSaveData().GetAchInfo("9").IsGeted = true;
        Save.GetGirlData().Own(1001);
        Save.GetGirlData().selected = 1001;
        Save.SaveData();
    }

    /// <summary>A tap on the top bar's back button, and the fades of the change of screen.</summary>
    internal static void TapBack()
    {
        Boot.Tap(UIManager.GetUI<UITop>().transform.Find("Normal/Btn_Back"));
        Engine.Run(30);
    }

    [Fact]
    public void TheTitleIntroLeadsAFreshSaveIntoTheOpeningRaceWhichClearsAndSavesTheFirstEntry()
    {
        NewProcess.Run(typeof(FrontEndTests), nameof(FreshStartToTheOpeningRace));
        NewProcess.Run(typeof(FrontEndTests), nameof(NextStart));
    }

    static void FreshStartToTheOpeningRace()
    {
        Boot.Start();
        UIStart title = UIManager.GetUI<UIStart>();
        Assert.True(title.ControlTex.activeSelf);
        // the title has seen its first play
        Assert.False(Save.GetSettingsData().firstPlay);

        // the first press puts the controls picture away and plays the intro, which brings the button back
        Boot.Tap(title.btn_Start);
        Assert.False(title.ControlTex.activeSelf);
        Assert.False(title.btn_Start.gameObject.activeSelf);
        Assert.True(Boot.RunUntil(() => title.btn_Start.gameObject.activeInHierarchy));

        // the second press, on a fresh save: the opening race of level 1-1 with its story
        Boot.Tap(title.btn_Start);
        Assert.True(Config.canShowErr);
        Assert.True(Boot.RunUntil(() => GKManager.CurGKId() == 1001 && StoryManager.GetStoryObject(1).InEnter));
        Assert.False(Save.GetGKData().firstEnter);
        Assert.False(TVController.CanExit());
        Assert.Empty(Engine.Exceptions);

        // the player leaves the app in the race
        Application.Quit();
        Engine.Step();
    }

    static void NextStart()
    {
        // the title's second press leads this save to the hub (BootTests)
        Boot.Start(false);
        Assert.False(Save.GetGKData().firstEnter);
    }

    [Fact]
    public void TheHubsButtonsOpenTheirScreensAndTheCarShownIsSavedAsSelected()
    {
        NewProcess.Run(typeof(FrontEndTests), nameof(LaterSave));
        NewProcess.Run(typeof(FrontEndTests), nameof(HubButtons));
    }

    static void HubButtons()
    {
        // today's sign-in taken: no sign-in window on entering; the code joins the hub's buttons to the remote
        UIMain main = StartInTheHub();
        Assert.False(UIManager.GetUI<UILogin>().InShowing());

        // the carousel: car 1 and 2 owned, car 3 locked
        CarSwitch cars = CarSwitch.instance;
        UIChapters chapters = UIManager.GetUI<UIChapters>();
        Assert.Equal("IconYongYou", main.statusHint.spriteName);
        Boot.Tap(cars.btnLayout.right);
        Engine.Run(40);
        Assert.Equal("IconYongYou", main.statusHint.spriteName);
        Boot.Tap(cars.btnLayout.right);
        Engine.Run(40);
        Assert.Equal("IconWeiJieSuo", main.statusHint.spriteName);

        // Play, with car 3 shown: a car not owned is not selected
        Press(KeyCode.Return);
        Assert.True(Boot.RunUntil(() => chapters.InShowing() && !main.InShowing()));
        Assert.Equal(1, Save.GetCarData().selected);
        Engine.Run(15);
        TapBack();
        Assert.True(Boot.RunUntil(() => main.InShowing() && !chapters.InShowing()));
        Engine.Run(15);

        // back in the hub, car 3 is still shown; one to the left, car 2 goes along
        Boot.Tap(cars.btnLayout.left);
        Engine.Run(40);
        Assert.Equal("IconYongYou", main.statusHint.spriteName);
        Press(KeyCode.Return);
        Assert.True(Boot.RunUntil(() => chapters.InShowing() && !main.InShowing()));
        Assert.Equal(2, Save.GetCarData().selected);
        Engine.Run(15);
        TapBack();
        Assert.True(Boot.RunUntil(() => main.InShowing() && !chapters.InShowing()));
        Engine.Run(15);

        // the rest of the bottom row, from Play leftwards: each screen, and back
        string[] screens = { "Store", "Girl", "CarUpgrade", "CarPurchase" };
        Type[] uis = { typeof(UIStore), typeof(UIGirl), typeof(UICarUpgrade), typeof(UICarPurchase) };
        for (int i = 0; i < screens.Length; i++)
        {
            for (int j = 0; j <= i; j++) Press(KeyCode.LeftArrow);
            Press(KeyCode.Return);
            UIBase ui = UIManager.GetUIObject(uis[i].Name);
            Assert.True(Boot.RunUntil(() => ui.InShowing() && !main.InShowing()), screens[i]);
            Engine.Run(15);
            TapBack();
            Assert.True(Boot.RunUntil(() => main.InShowing() && !ui.InShowing()), screens[i]);
            Engine.Run(15);
        }

        // the left column, from Play upwards: missions, sign-in, achievements, each a window
        Press(KeyCode.UpArrow);
        Press(KeyCode.Return);
        MissionUIMgr missions = UIManager.GetUI<MissionUIMgr>();
        Assert.True(missions.InShowing());
        Boot.Tap(missions.CloseBtn);
        Engine.Run(15);

        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.Return);
        UILogin login = UIManager.GetUI<UILogin>();
        Assert.True(login.InShowing());
        Press(KeyCode.Return);
        Assert.False(login.InShowing());
        Engine.Run(15);

        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.Return);
        AchUIMgr achievements = UIManager.GetUI<AchUIMgr>();
        Assert.True(achievements.InShowing());
        Boot.Tap(achievements.CloseBtn);
        Assert.False(achievements.InShowing());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BackStepsBackThroughTheScreensAndTheQuitDialogsYesQuitsAndSaves()
    {
        NewProcess.Run(typeof(FrontEndTests), nameof(LaterSave));
        NewProcess.Run(typeof(FrontEndTests), nameof(BackAndQuit));
        NewProcess.Run(typeof(FrontEndTests), nameof(AfterTheQuit));
    }

    static void BackAndQuit()
    {
        UIMain main = StartInTheHub();
        UIChapters chapters = UIManager.GetUI<UIChapters>();
        UIReady ready = UIManager.GetUI<UIReady>();
        // the top bar's back button is not in the hub, only on the other screens
        GameObject back = UIManager.GetUI<UITop>().transform.Find("Normal/Btn_Back").gameObject;
        Assert.False(back.activeInHierarchy);
        Press(KeyCode.Return);
        Assert.True(Boot.RunUntil(() => chapters.InShowing() && !main.InShowing()));
        Assert.True(back.activeInHierarchy);
        Engine.Run(15);
        Press(KeyCode.Return);
        Assert.True(Boot.RunUntil(() => ready.InShowing() && !chapters.InShowing()));
        Engine.Run(15);

        TapBack();
        Assert.True(Boot.RunUntil(() => chapters.InShowing() && !ready.InShowing()));
        TapBack();
        Assert.True(Boot.RunUntil(() => main.InShowing() && !chapters.InShowing()));
        Assert.False(back.activeInHierarchy);

        // the remote's back outside a race asks first; No stays, Yes quits
        UIQuitDialog dialog = UIManager.GetUI<UIQuitDialog>();
        Press(KeyCode.Escape);
        Assert.True(dialog.InShowing());
        Boot.Tap(dialog.transform.Find("No"));
        Assert.False(dialog.InShowing());
        Assert.False(Engine.HasQuit);

        Press(KeyCode.Escape);
        Boot.Tap(dialog.transform.Find("Yes"));
        Assert.True(Engine.HasQuit);
        Assert.Empty(Engine.Exceptions);
    }

    static void AfterTheQuit()
    {
        // the level played last, recorded when Continue was pressed, was saved on quitting
        Boot.Start(false);
        Assert.Equal(0, Save.GetChapterData().playingChapter);
        Assert.Equal(2, Save.GetChapterData().playingLevel);
    }
}
