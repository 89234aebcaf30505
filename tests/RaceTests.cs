using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The race (issue 10, jobs C1-C6): a level entered as a player enters it, from the hub through the
/// chapter screen and Ready, then driven with the contacts the engine would send.
/// </summary>
public class RaceTests
{
    #region how a test plays

    /// <summary>
    /// Starts on the save of a player past the opening race, the hub's tutorial and the first failure's
    /// hint, signed in today, with these levels open, as the game writes it.
    /// </summary>
    static void StartWithLevelsOpen(params int[] levels)
    {
        string dir = Path.Combine(Path.GetTempPath(), "ttbc3d-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);

        GKData gk = new GKData();
        gk.Init();
        gk.firstEnter = false;
        foreach (int id in levels)
        {
            gk.GetSaveData(id).active = true;
        }
        StorySave story = new StorySave();
        story.Init();
        story.CloseStory(2);
        story.CloseStory(3);
        LoginSave login = new LoginSave();
        login.Init();
        login.Update();
        login.lastQuit = DateTime.Now.ToShortDateString();
        PlayerPrefs.SetString("GKData", JsonManager.ObjectToString<object>(gk));
        PlayerPrefs.SetString("LoginSave", JsonManager.ObjectToString<object>(login));
        PlayerPrefs.SetString("StorySave", JsonManager.ObjectToString<object>(story));
        PlayerPrefs.Save();

        Boot.Start(false);
    }

    /// <summary>The title's start button twice, the hub, its Play button, the level on the chapter screen and Continue.</summary>
    static void ChooseLevel(int levelId)
    {
        UIStart title = UIManager.GetUI<UIStart>();
        Boot.Tap(title.btn_Start);
        Assert.True(Boot.RunUntil(() => title.btn_Start.gameObject.activeInHierarchy));
        Boot.Tap(title.btn_Start);
        UIMain hub = UIManager.GetUI<UIMain>();
        Assert.True(Boot.RunUntil(() => hub.InShowing()));
        Engine.RunSeconds(0.5f);

        hub.NaviToChapters();
        UIChapters chapters = UIManager.GetUI<UIChapters>();
        Assert.True(Boot.RunUntil(() => chapters.InShowing()));
        Engine.RunSeconds(0.5f);
        UILevel level = chapters.GetComponentsInChildren<UILevel>(true).First(l => l.id == levelId);
        level.gameObject.SendMessage("OnPress", true);
        Engine.Step();
        chapters.Continue();
    }

    /// <summary>A race level from the hub: chosen, then Ready's start button; returns when the countdown is over.</summary>
    static void EnterRace(int levelId)
    {
        ChooseLevel(levelId);
        UIReady ready = UIManager.GetUI<UIReady>();
        Assert.True(Boot.RunUntil(() => ready.InShowing()));
        Engine.RunSeconds(0.5f);
        ready.Game();
        Assert.True(Boot.RunUntil(Racing, 30));
        Assert.Equal(levelId, GKManager.CurGKId());
    }

    /// <summary>The race screen is up and the countdown is over.</summary>
    static bool Racing()
    {
        UIGame game = UIManager.GetUI<UIGame>();
        return game.InShowing() && game.readyGo != null && !game.readyGo.bStartTime && !GKManager.GKInPause()
            && GKManager.CurGKObject() != null;
    }

    static PlayerObject Player
    {
        get { return PlayerManager.GetPlayer(); }
    }

    /// <summary>What the engine sends when the player's car touches an object.</summary>
    static void Touch(GameObject pObject)
    {
        Player.CarModel.SendMessage("OnTriggerEnter", pObject.GetComponent<Collider>() ?? pObject.AddComponent<BoxCollider>());
    }

    /// <summary>
    /// Runs the race for that long, or until the condition holds: the car touches each road trigger (the
    /// road's middle, a curve's entry and exit) as its path reaches it, as the engine would send it.
    /// </summary>
    static bool Drive(float seconds, Func<bool> until = null)
    {
        for (int i = 0; i < seconds / Engine.FrameTime; i++)
        {
            if (until != null && until()) return true;
            Engine.Step();
            if (Player == null || Player.CarModel == null) continue;
            Vector3 car = Player.CarModel.transform.position;
            foreach (Collider trigger in RoadTriggers())
            {
                if (!s_Touched.Contains(trigger) && (trigger.transform.position - car).magnitude < 1f)
                {
                    s_Touched.Add(trigger);
                    Touch(trigger.gameObject);
                }
            }
        }
        return until != null && until();
    }

    static readonly HashSet<Collider> s_Touched = new HashSet<Collider>();

    static IEnumerable<Collider> RoadTriggers()
    {
        GameObject root = GameObject.Find("RoadRoot");
        if (root == null) return new Collider[0];
        return root.GetComponentsInChildren<Collider>().Where(c => c.name == SceneConst.RoadMiddle
            || c.name == SceneConst.EnterTurn || c.name == SceneConst.LevelTurn).ToArray();
    }

    #endregion

    [Fact]
    public void ARaceLoadsCountsDownAndStarts()
    {
        NewProcess.Run(typeof(RaceTests), nameof(LoadAndStart));
    }

    static void LoadAndStart()
    {
        StartWithLevelsOpen(1002);
        ChooseLevel(1002);
        UIReady ready = UIManager.GetUI<UIReady>();
        Assert.True(Boot.RunUntil(() => ready.InShowing()));
        Engine.RunSeconds(0.5f);
        ready.Game();

        UIGame game = UIManager.GetUI<UIGame>();
        List<string> countdown = new List<string>();
        Assert.True(Boot.RunUntil(() =>
        {
            if (game.readyGo != null && game.readyGo.bStartTime
                && (countdown.Count == 0 || countdown[countdown.Count - 1] != game.readyGo.sprite.spriteName))
            {
                countdown.Add(game.readyGo.sprite.spriteName);
            }
            return Racing();
        }, 30));

        // the track: its first road pieces, the skybox, the finish line and the props on the road
        Assert.Equal(1002, GKManager.CurGKId());
        Assert.Equal(Config.RoadNum, GameObject.Find("RoadRoot").transform.childCount);
        Assert.NotNull(RenderSettings.skybox);
        Assert.Contains(PropDispose.FixObjDict.Keys, p => p.GetComponent<PropObject>().PropId == 1005);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<PropObject>());

        // the countdown ran, the race screen is up and the start boost is on
        Assert.Equal(game.readyGo.pics, countdown);
        Assert.Equal(1f, game.GetComponent<UIWidget>().alpha);
        Assert.Equal(TVController.PageState.Page_Gaming, TVController.GetPageState());
        Assert.Contains(BuffManager.MyBuffList, b => b.BuffId == 1006);

        // the car drives and the traffic comes
        float start = Player.GetPosition();
        Drive(3);
        Assert.True(Player.GetPosition() > start + 30);
        Assert.True(Drive(10, () => NPCManager.GetNormalNpcCount() > 0));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheCarSteersAcrossLanesTheViewChangesAndVibrationIsSaved()
    {
        NewProcess.Run(typeof(RaceTests), nameof(SteerAndChangeView));
    }

    static void SteerAndChangeView()
    {
        StartWithLevelsOpen(1002);
        EnterRace(1002);
        UIGame game = UIManager.GetUI<UIGame>();
        CarOperate operate = game.GetComponent<CarOperate>();
        Transform body = Player.CarBody.transform;

        // the left button held moves the car left, let go it keeps its lane
        operate.leftBtn.SendMessage("OnPress", true);
        Drive(0.5f);
        operate.leftBtn.SendMessage("OnPress", false);
        Drive(0.2f);
        float lane = body.localPosition.x;
        Assert.True(lane < -1);
        Drive(0.5f);
        Assert.Equal(lane, body.localPosition.x);

        // the remote's right arrow moves it right
        TVController.PressRightArrow();
        Drive(1);
        TVController.ReleaseRightArrow();
        Assert.True(body.localPosition.x > lane + 2);

        // the view button switches between the two cameras
        CamerFollow follow = Camera.main.GetComponent<CamerFollow>();
        game.ChangeAspect();
        Assert.Equal(CamerDispose.CameraTwoData["Distance"], follow.distance);
        game.ChangeAspect();
        Assert.Equal(CamerDispose.CameraOneData["Distance"], follow.distance);

        // vibration off, kept in the save at the race's end
        Assert.True(Save.GetSettingsData().isVibOn);
        game.vibSwitch.SendMessage("OnClick");
        Assert.False(Save.GetSettingsData().isVibOn);
        Touch(PropDispose.FixObjDict.Keys.First(p => p.GetComponent<PropObject>().PropId == 1005));
        Assert.Null(GKManager.CurGKObject());
        Assert.False(JsonManager.StringToObject<Settings>(PlayerPrefs.GetString("Settings")).isVibOn);
        Assert.Empty(Engine.Exceptions);
    }
}
