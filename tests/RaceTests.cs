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
        Boot.PressStart();
        UIMain hub = UIManager.GetUI<UIMain>();
        Assert.True(Boot.RunUntil(() => hub.InShowing()));
        Engine.RunSeconds(0.5f);

        hub.NaviToChapters();
        UIChapters chapters = UIManager.GetUI<UIChapters>();
        Assert.True(Boot.RunUntil(() => chapters.InShowing()));
        Engine.RunSeconds(0.5f);
        // the arrows to the level's chapter, then the level
        UILevel level = chapters.GetComponentsInChildren<UILevel>(true).First(l => l.id == levelId);
        string format = LanguageManager.Instance.GetText("第{0}章");
        int shown = Enumerable.Range(0, 10).First(c => chapters.chapterSeqLabel.text == string.Format(format, c + 1));
        for (int i = 0; i < Math.Abs(level.chapterIndex - shown); i++)
        {
            (level.chapterIndex > shown ? chapters.right : chapters.left).SendMessage("OnClick");
            Engine.RunSeconds(1);
        }
        Assert.Equal(string.Format(format, level.chapterIndex + 1), chapters.chapterSeqLabel.text);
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
    /// Runs the race for that long, or until the condition holds. The car touches what lies across its
    /// road as it gets there, as the engine would send it: the road's middle, a curve's entry and exit,
    /// and the gates (checkpoints, the finish line). Each frame's further doings come in eachFrame.
    /// </summary>
    static bool Drive(float seconds, Func<bool> until = null, Action eachFrame = null)
    {
        for (int i = 0; i < seconds / Engine.FrameTime; i++)
        {
            if (until != null && until()) return true;
            bool driving = Player != null && Player.CarModel != null;
            s_From = driving ? Player.CarModel.transform.position : s_To;
            Engine.Step();
            if (!driving || Player == null || Player.CarModel == null) continue;
            s_To = Player.CarModel.transform.position;

            if (eachFrame != null) eachFrame();
            foreach (Collider trigger in RoadTriggers())
            {
                if (Reached(trigger.transform.position, 1f)) TouchOnce(trigger.gameObject);
            }
            foreach (KeyValuePair<GameObject, FxObjInfo> gate in PropDispose.FixObjDict.ToArray())
            {
                int id = gate.Key.GetComponent<PropObject>().PropId;
                if ((id == Finish || id == Checkpoint) && gate.Key.activeInHierarchy && Player.GetPosition() >= gate.Value.roadLen)
                {
                    TouchOnce(gate.Key);
                }
            }
        }
        return until != null && until();
    }

    /// <summary>Drives on until the level ends (at most that long); true if it did.</summary>
    static bool DriveToEnd(Action eachFrame = null)
    {
        return Drive(150, () => GKManager.CurGKObject() == null, eachFrame);
    }

    /// <summary>Where the car was before the last frame and after it (set by Drive).</summary>
    static Vector3 s_From, s_To;

    /// <summary>True when the car's last step got to the point (no longer ahead), passing it within that distance.</summary>
    static bool Reached(Vector3 p, float aside)
    {
        return (p - s_To).magnitude < (s_To - s_From).magnitude + aside && Vector3.Dot(p - s_To, s_To - s_From) <= 0;
    }

    static readonly HashSet<GameObject> s_Touched = new HashSet<GameObject>();

    /// <summary>A trigger the car drives through is touched once.</summary>
    static void TouchOnce(GameObject pObject)
    {
        if (s_Touched.Add(pObject)) Touch(pObject);
    }

    /// <summary>The player steers to each prop of that kind the car gets to, and picks it up.</summary>
    static void PickUp(int propId)
    {
        foreach (PropObject prop in UnityEngine.Object.FindObjectsOfType<PropObject>())
        {
            if (prop.PropId == propId && Reached(prop.transform.position, 7f))
            {
                Touch(prop.gameObject);
            }
        }
    }

    /// <summary>
    /// The car comes up right behind the NPC and passes it closely. Its forward ray would find the NPC
    /// first: the engine stand-in's Raycast hits nothing, so the test gives that hit's one consequence in
    /// PlayerObject.CheckOverTake, OverTakeCar.NearCar. Then the car goes through the NPC's overtake box.
    /// </summary>
    static void Overtake(NPCObject npc)
    {
        OverTakeCar.NearCar(npc.NpcId);
        Touch(npc.NpcModel.transform.Find(CarConst.OverTakeBox).gameObject);
    }

    static readonly HashSet<NPCObject> s_Passed = new HashSet<NPCObject>();

    /// <summary>Each car of the traffic that the player's car passes, it passes closely.</summary>
    static void OvertakeTraffic()
    {
        foreach (NPCObject npc in Traffic())
        {
            if (npc.GetPosition() < Player.GetPosition() && s_Passed.Add(npc))
            {
                Overtake(npc);
            }
        }
    }

    /// <summary>The cars of the traffic now on the road (no rival, no police), with their models.</summary>
    static List<NPCObject> Traffic()
    {
        return AllNpcs().Where(n => !n.IsActor && !n.IsPolice && n.NpcModel != null && !n.IsInDie()).ToList();
    }

    /// <summary>Every NPC of the race: traffic, police and rivals (their ids count up from 0 in a start).</summary>
    static List<NPCObject> AllNpcs()
    {
        List<NPCObject> list = new List<NPCObject>();
        for (int id = 0; id < 1000; id++)
        {
            NPCObject npc = NPCManager.GetNpcObject(id);
            if (npc != null) list.Add(npc);
        }
        return list;
    }

    /// <summary>The player's car runs into the NPC, as the engine sends it.</summary>
    static void Hit(NPCObject npc)
    {
        Player.CarModel.SendMessage("OnCollisionEnter", new Collision(npc.NpcModel.GetComponent<Collider>() ?? npc.NpcModel.AddComponent<BoxCollider>()));
    }

    const int Finish = 1005;
    const int Checkpoint = 1006;

    static Transform s_LastRoad;
    static Collider[] s_RoadTriggers = new Collider[0];

    /// <summary>The triggers of the road pieces now built (looked up again when a piece is added).</summary>
    static Collider[] RoadTriggers()
    {
        GameObject root = GameObject.Find("RoadRoot");
        if (root == null || root.transform.childCount == 0) return new Collider[0];
        Transform last = root.transform.GetChild(root.transform.childCount - 1);
        if (last != s_LastRoad)
        {
            s_LastRoad = last;
            s_RoadTriggers = root.GetComponentsInChildren<Collider>().Where(c => c.name == SceneConst.RoadMiddle
                || c.name == SceneConst.EnterTurn || c.name == SceneConst.LevelTurn).ToArray();
        }
        return s_RoadTriggers;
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
        Assert.Contains(PropDispose.FixObjDict.Keys, p => p.GetComponent<PropObject>().PropId == Finish);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<PropObject>());

        // the countdown ran, the race screen is up and the start boost is on
        Assert.Equal(game.readyGo.pics, countdown);
        Assert.Equal(1f, game.GetComponent<UIWidget>().alpha);
        Assert.Equal(TVController.PageState.Page_Gaming, TVController.GetPageState());
        Assert.Contains(BuffManager.MyBuffList, b => b.BuffId == 1006);

        // the car drives, the traffic comes, and past a road's middle the next piece is built for the first
        float start = Player.GetPosition();
        Drive(3);
        Assert.True(Player.GetPosition() > start + 30);
        Assert.True(Drive(10, () => NPCManager.GetNormalNpcCount() > 0));
        Transform roads = GameObject.Find("RoadRoot").transform;
        Transform firstRoad = roads.GetChild(0);
        Assert.True(Drive(15, () => roads.GetChild(0) != firstRoad));
        Assert.Equal(Config.RoadNum, roads.childCount);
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

        // the remote's right arrow moves it right; letting go of a button it is not moving by changes nothing
        TVController.PressRightArrow();
        Drive(1);
        operate.leftBtn.SendMessage("OnPress", false);
        float x = body.localPosition.x;
        Drive(0.2f);
        Assert.True(body.localPosition.x > x);
        TVController.ReleaseRightArrow();
        Assert.True(body.localPosition.x > lane + 2);

        // the left key held, as the key script reads it; a lock of the input (a story waiting for a rival) lets
        // go of it, and the car keeps its lane while locked
        Input.PressKey(KeyCode.LeftArrow);
        Drive(0.2f, null, () => Input.PressKey(KeyCode.LeftArrow));
        Test.lockInput = true;
        Drive(0.2f, null, () => Input.PressKey(KeyCode.LeftArrow));
        float locked = body.localPosition.x;
        Drive(0.5f);
        Assert.Equal(locked, body.localPosition.x);
        Test.lockInput = false;

        // the view button switches between the two cameras
        CamerFollow follow = Camera.main.GetComponent<CamerFollow>();
        Boot.Tap(game.transform.Find("AnchorRT/ChangeAspect"));
        Assert.Equal(CamerDispose.CameraTwoData["Distance"], follow.distance);
        Boot.Tap(game.transform.Find("AnchorRT/ChangeAspect"));
        Assert.Equal(CamerDispose.CameraOneData["Distance"], follow.distance);

        // vibration off, kept in the save when the race is left from the pause menu
        Assert.True(Save.GetSettingsData().isVibOn);
        game.vibSwitch.SendMessage("OnClick");
        Assert.False(Save.GetSettingsData().isVibOn);
        Boot.Tap(game.transform.Find("AnchorRT/Pause"));
        Boot.Tap(game.pauseMenu.btn_quit);
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UIReady>().InShowing()));
        Assert.False(JsonManager.StringToObject<Settings>(PlayerPrefs.GetString("Settings")).isVibOn);
        Assert.Empty(Engine.Exceptions);
    }

    #region level types

    /// <summary>The medal of the last race that ended, as the game hands it to the settlement.</summary>
    static GKRewardLevel? s_Medal;

    static void ListenForMedals()
    {
        EventManager.RegisterEvent(EventKey.GKReward, args => s_Medal = (GKRewardLevel)args[0], false);
    }

    /// <summary>Drives the race to its end; returns the medal it gave, checked to be in the save as the level's best.</summary>
    static GKRewardLevel RaceToEnd(Action eachFrame = null)
    {
        int id = GKManager.CurGKId();
        s_Medal = null;
        Assert.True(DriveToEnd(eachFrame));
        Assert.NotNull(s_Medal);
        GKObject gk = GKManager.GetGKObject(id);
        GKSaveData saved = JsonManager.StringToObject<GKData>(PlayerPrefs.GetString("GKData")).GetSaveData(id);
        Assert.Equal(gk.MaxRLevel, saved.gkRLevel);
        Assert.Equal(gk.maxGrade, saved.maxGrade);
        return s_Medal.Value;
    }

    /// <summary>The medal a race graded by its time gives, by the level's thresholds in seconds.</summary>
    static GKRewardLevel ByTime(int id, float seconds)
    {
        Condition c = GKManager.GetGKObject(id).condition;
        return seconds <= c.gold ? GKRewardLevel.gold : seconds <= c.silver ? GKRewardLevel.silver
            : seconds <= c.copper ? GKRewardLevel.copper : GKRewardLevel.normal;
    }

    /// <summary>The medal a race graded by a count gives.</summary>
    static GKRewardLevel ByCount(int id, float count)
    {
        Condition c = GKManager.GetGKObject(id).condition;
        return count < c.targetCount ? GKRewardLevel.notPass : count >= c.gold ? GKRewardLevel.gold
            : count >= c.silver ? GKRewardLevel.silver : count >= c.copper ? GKRewardLevel.copper : GKRewardLevel.normal;
    }

    /// <summary>On the result screen, the next level's button (after a win) or retry (after a loss), then Ready's start.</summary>
    static void GoOn(bool won)
    {
        UISettleSuccess success = UIManager.GetUI<UISettleSuccess>();
        UISettleFail fail = UIManager.GetUI<UISettleFail>();
        UIButton button = won ? success.nextLevelBtn : fail.retry;
        Assert.True(Boot.RunUntil(() => button.gameObject.activeInHierarchy, 20));
        Boot.Tap(button);
        UIReady ready = UIManager.GetUI<UIReady>();
        Assert.True(Boot.RunUntil(() => ready.InShowing()));
        Engine.RunSeconds(0.5f);
        ready.Game();
        Assert.True(Boot.RunUntil(Racing, 30));
    }

    /// <summary>Every two seconds the car runs into the traffic car nearest to it.</summary>
    static Action Crashing()
    {
        int frame = 0;
        return () =>
        {
            if (++frame % 60 != 0) return;
            NPCObject nearest = Traffic().OrderBy(n => Math.Abs(n.GetPosition() - Player.GetPosition())).FirstOrDefault();
            if (nearest != null) Hit(nearest);
        };
    }

    /// <summary>The car rams the nearest traffic car of that type (-1: any it can damage) until that many are wrecked.</summary>
    static Action Wrecking(int carType, int count)
    {
        int wrecked = 0;
        NPCObject target = null;
        return () =>
        {
            if (target != null && target.IsInDie())
            {
                wrecked++;
                target = null;
            }
            if (wrecked >= count) return;
            if (target == null)
            {
                target = Traffic().Where(n => (carType == -1 || n.NpcRow.Type == carType) && n.NpcRow.DEF < Player.ack)
                    .OrderBy(n => Math.Abs(n.GetPosition() - Player.GetPosition())).FirstOrDefault();
            }
            if (target != null) Hit(target);
        };
    }

    #endregion

    [Fact]
    public void EachLevelTypeEndsWithTheMedalItsRulesGive()
    {
        NewProcess.Run(typeof(RaceTests), nameof(ChapterOneLevels));
        NewProcess.Run(typeof(RaceTests), nameof(ChapterTwoLevels));
    }

    static void ChapterOneLevels()
    {
        StartWithLevelsOpen(1001, 1002, 1003, 1004, 1005, 1006);
        ListenForMedals();

        // story: told (here skipped), it ends passed, and the first race follows it
        ChooseLevel(1001);
        Assert.True(Boot.RunUntil(() => CgDispose.SkipBtn != null && CgDispose.SkipBtn.activeInHierarchy, 30));
        Boot.Tap(CgDispose.SkipBtn.GetComponent<UIButton>());
        Assert.True(Boot.RunUntil(() => s_Medal != null));
        Assert.Equal(GKRewardLevel.normal, s_Medal);
        Assert.Equal(GKRewardLevel.normal, JsonManager.StringToObject<GKData>(PlayerPrefs.GetString("GKData")).GetSaveData(1001).gkRLevel);
        Assert.True(Boot.RunUntil(() => GKManager.CurGKId() == 1002 && Racing(), 30));

        // overtake: the cars it passes closely
        GKRewardLevel medal = RaceToEnd(OvertakeTraffic);
        Assert.NotEqual(GKRewardLevel.notPass, medal);
        Assert.Equal(ByCount(1002, GKManager.GetGKObject(1002).maxGrade), medal);
        GoOn(true);

        // gather: the keys it picks up, every one on the road: gold
        medal = RaceToEnd(() => PickUp(1007));
        Assert.Equal(GKRewardLevel.gold, medal);
        Assert.Equal(ByCount(1003, GKManager.GetGKObject(1003).maxGrade), medal);
        GoOn(true);

        // chase: crashing into the traffic it falls behind both rivals; then it finishes ahead, graded by its time
        Assert.Equal(GKRewardLevel.notPass, RaceToEnd(Crashing()));
        GoOn(false);
        medal = RaceToEnd();
        Assert.NotEqual(GKRewardLevel.notPass, medal);
        Assert.Equal(ByTime(1004, GKManager.GetGKObject(1004).maxGrade), medal);
        GoOn(true);

        // time: crashing, the clock runs out and the revive offer lapses; then it reaches the finish in time
        Assert.Equal(GKRewardLevel.notPass, RaceToEnd(Crashing()));
        GoOn(false);
        float begin = Time.time;
        medal = RaceToEnd();
        Assert.NotEqual(GKRewardLevel.notPass, medal);
        Assert.Equal(ByTime(1005, GKManager.GetGKObject(1005).maxGrade), medal);
        // its clock counts the race's seconds, 30 frames each
        Assert.InRange(GKManager.GetGKObject(1005).maxGrade, Time.time - begin - 1, Time.time - begin + 1);
        GoOn(true);

        // drifting: the curves it drifts through
        medal = RaceToEnd();
        Assert.NotEqual(GKRewardLevel.notPass, medal);
        Assert.Equal(ByCount(1006, GKManager.GetGKObject(1006).maxGrade), medal);
        Assert.Empty(Engine.Exceptions);
    }

    static void ChapterTwoLevels()
    {
        StartWithLevelsOpen(1001, 1002, 1003, 1004, 1005, 1006, 2001, 2002, 2003, 2004, 2005);
        ListenForMedals();
        EnterRace(2001);

        // elude: a crash ends it, the revive offer lapsing; then no crash, graded by its time
        NPCObject car = null;
        Assert.True(Drive(20, () => (car = Traffic().FirstOrDefault()) != null));
        Hit(car);
        Assert.Equal(GKRewardLevel.notPass, RaceToEnd());
        GoOn(false);
        GKRewardLevel medal = RaceToEnd();
        Assert.NotEqual(GKRewardLevel.notPass, medal);
        Assert.Equal(ByTime(2001, GKManager.GetGKObject(2001).maxGrade), medal);
        GoOn(true);

        // destroy: the cars it wrecks
        medal = RaceToEnd(Wrecking(-1, 3));
        Assert.NotEqual(GKRewardLevel.notPass, medal);
        Assert.Equal(ByCount(2002, GKManager.GetGKObject(2002).maxGrade), medal);
        GoOn(true);

        // combo: its longest run of overtakes
        medal = RaceToEnd(OvertakeTraffic);
        Assert.NotEqual(GKRewardLevel.notPass, medal);
        Assert.Equal(ByCount(2003, GKManager.GetGKObject(2003).maxGrade), medal);
        GoOn(true);

        // strike: the lorries (car type 2) it wrecks
        medal = RaceToEnd(Wrecking(2, 2));
        Assert.NotEqual(GKRewardLevel.notPass, medal);
        Assert.Equal(ByCount(2004, GKManager.GetGKObject(2004).maxGrade), medal);
        GoOn(true);

        // qualifying: crashing, it falls behind the rivals; then it finishes ahead, graded by its time
        Assert.Equal(GKRewardLevel.notPass, RaceToEnd(Crashing()));
        GoOn(false);
        medal = RaceToEnd();
        Assert.NotEqual(GKRewardLevel.notPass, medal);
        Assert.Equal(ByTime(2005, GKManager.GetGKObject(2005).maxGrade), medal);
        // its rivals wear their places over their heads
        List<NPCObject> rivals = AllNpcs().Where(n => n.IsActor).OrderByDescending(n => n.GetPosition()).ToList();
        Assert.Equal(new[] { "2", "3", "4" }, rivals.Select(r => r.NpcModel.GetComponentsInChildren<TextMesh>(true)
            .Single(t => t.transform.parent != null && t.transform.parent.name.StartsWith("labMsg")).text));

        // its first pass unlocks the other faction's story (job C13): told, and its level opened
        UILabel notice = UnityEngine.Object.FindObjectOfType<UINotify>().transform.Find("Content").GetComponent<UILabel>();
        Assert.True(Boot.RunUntil(() => notice.text == "已解锁狂派剧情!", 10));
        Assert.True(GKManager.GetGKObject(3001).active);

        // back on the chapter screen the player chooses that story, its level, and races it
        UISettleSuccess success = UIManager.GetUI<UISettleSuccess>();
        Assert.True(Boot.RunUntil(() => success.backBtn.gameObject.activeInHierarchy, 20));
        Boot.Tap(success.backBtn);
        UIChapters chapters = UIManager.GetUI<UIChapters>();
        Assert.True(Boot.RunUntil(() => chapters.InShowing()));
        Engine.RunSeconds(0.5f);
        Boot.Tap(chapters.choose.btn);
        Assert.Equal("狂派来袭", chapters.chapterNameLabel.text);
        Assert.Equal("1-1", chapters.detail.seqLabel.text);
        Boot.Tap(chapters.transform.Find("Bottom/Continue"));
        UIReady ready = UIManager.GetUI<UIReady>();
        Assert.True(Boot.RunUntil(() => ready.InShowing()));
        Engine.RunSeconds(0.5f);
        ready.Game();
        Assert.True(Boot.RunUntil(Racing, 30));
        Assert.Equal(3001, GKManager.CurGKId());
        Assert.NotEqual(GKRewardLevel.notPass, RaceToEnd());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TrafficComesAsTheLevelSaysThePoliceBlocksHitsTakeHpAndRivalsRank()
    {
        NewProcess.Run(typeof(RaceTests), nameof(TrafficPoliceAndRivals));
    }

    static void TrafficPoliceAndRivals()
    {
        StartWithLevelsOpen(1004);
        EnterRace(1004);
        GKObject chase = GKManager.CurGKObject();
        UILabel rank = UIManager.GetUI<UIGame>().goal.curLabel;

        // the rivals start ahead: the player is third
        Drive(1);
        List<NPCObject> rivals = AllNpcs().Where(n => n.IsActor).ToList();
        Assert.Equal(chase.actorNpcList.Select(a => a.npcId), rivals.Select(r => r.TemplateId));
        Assert.All(rivals, r => Assert.True(r.GetPosition() > Player.GetPosition()));
        Assert.Equal(3, NPCManager.GetRanking());
        Assert.Equal("3", rank.text);

        // the traffic: the level's cars, no more than its count, the first in its lane; one police car,
        // born beside the player
        List<int> kinds = chase.npcBirth.npcBDList.Select(b => b.NpcTemplateId).ToList();
        NPCObject first = null, police = null;
        float born = 0;
        Assert.True(Drive(40, () => police != null, () =>
        {
            List<NPCObject> traffic = AllNpcs().Where(n => !n.IsActor).ToList();
            Assert.All(traffic, n => Assert.Contains(n.TemplateId, kinds));
            Assert.True(NPCManager.GetNormalNpcCount() <= chase.npcBirth.maxCount);
            Assert.True(traffic.Count(n => n.IsPolice) <= 1);
            first = first ?? traffic.FirstOrDefault(n => n.NpcModel != null);
            police = traffic.FirstOrDefault(n => n.IsPolice && n.NpcModel != null);
            if (police != null) born = police.GetPosition() - Player.GetPosition();
        }));
        Assert.Equal(3f, first.GetHorLen());
        Assert.InRange(born, -5f, 5f);
        Assert.Equal(5f, Math.Abs(police.GetHorLen() - Player.GetHorLen()));

        // the police car passes, pulls into the player's lane and stops across it; the car runs into it
        Assert.True(Drive(20, () => police.policeCanHit));
        Assert.True(police.GetPosition() > Player.GetPosition());
        Assert.Equal(Player.GetHorLen(), police.GetHorLen());
        float speed = Player.GetCurMoveSpee();
        Hit(police);
        Assert.True(Player.GetCurMoveSpee() < speed);

        // a hit takes the car's attack less the other's defence from its HP; a wreck counts
        NPCObject car = null;
        Assert.True(Drive(20, () => (car = Traffic().FirstOrDefault(n => n.TemplateId == 1)) != null));
        int hp = car.HP;
        Hit(car);
        Assert.Equal(hp - (Player.ack - car.NpcRow.DEF), car.HP);
        int wrecks = Save.GetAchSaveData().DesCarDict["1"];
        while (!car.IsInDie())
        {
            Drive(Engine.FrameTime);
            Hit(car);
        }
        Assert.Equal(wrecks + 1, Save.GetAchSaveData().DesCarDict["1"]);

        // passing the rivals, the player leads
        Assert.True(Drive(60, () => rank.text == "1"));
        Assert.Equal(1, NPCManager.GetRanking());
        Assert.Equal(new[] { 2, 3 }, rivals.OrderByDescending(r => r.GetPosition()).Select(r => r.Ranking));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PassingACarCountsOnceCombosLapseAndTheOvertakeBoostStarts()
    {
        NewProcess.Run(typeof(RaceTests), nameof(Overtaking));
    }

    static void Overtaking()
    {
        StartWithLevelsOpen(2003);
        EnterRace(2003);
        UIGame game = UIManager.GetUI<UIGame>();
        List<int> overtakes = new List<int>();
        EventManager.RegisterEvent(EventKey.OverTake, args => overtakes.Add((int)args[0]), false);
        int passed = Save.GetAchSaveData().OverTakeCount;
        Drive(4);
        Assert.Empty(overtakes);
        float topSpeed = Player.GetTargetSpeed();

        // the first car passed closely: one overtake, its hint, the overtake boost
        Assert.True(Drive(30, () => overtakes.Count == 1, OvertakeTraffic));
        NPCObject car = s_Passed.Single();
        Assert.Equal(1, overtakes[0]);
        Assert.Equal("1", game.otHint.comboLabel.text);
        Assert.Equal(passed + 1, Save.GetAchSaveData().OverTakeCount);
        Assert.Contains(BuffManager.MyBuffList, b => b.BuffId == Config.OverTakeBuff);
        Assert.True(Player.GetTargetSpeed() > topSpeed);

        // its overtake box touched again, it does not count again
        Touch(car.NpcModel.transform.Find(CarConst.OverTakeBox).gameObject);
        Assert.Single(overtakes);
        Assert.Equal(passed + 1, Save.GetAchSaveData().OverTakeCount);

        // two cars passed within the combo time make a combo of two
        Assert.True(Drive(60, () => overtakes.Last() == 2, OvertakeTraffic));
        Assert.Equal("2", game.otHint.comboLabel.text);
        Assert.Equal(2, GKManager.CurGKObject().condition.curCount);
        Assert.Equal(2, Save.GetMissionData().ConOverTake);

        // after the combo time without a pass the count starts over
        Drive(Config.LXOverTakeTime + 0.5f);
        int count = overtakes.Count;
        Assert.True(Drive(60, () => overtakes.Count > count, OvertakeTraffic));
        Assert.Equal(1, overtakes.Last());
        Assert.Equal(2, GKManager.CurGKObject().condition.curCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ACurveAtDriftSpeedDriftsAndTheDistanceCountsForAchievementsMissionsAndTheLevel()
    {
        NewProcess.Run(typeof(RaceTests), nameof(Drifting));
    }

    static void Drifting()
    {
        StartWithLevelsOpen(1006);
        EnterRace(1006);
        Condition drifting = GKManager.CurGKObject().condition;
        UILabel shown = UIManager.GetUI<UIGame>().goal.curLabel;
        float achieved = Save.GetAchSaveData().DriftDis;
        int mission = Save.GetMissionData().Drift;

        // on the straight no drift
        Drive(3);
        Assert.False(Player.CanDrift);
        Assert.False(Player.InDrift());

        // the curve's entry, taken above the drift share of top speed, starts a drift
        Assert.True(Drive(30, () => Player.InDrift()));
        Assert.True(Player.CanDrift);
        Assert.Equal(RoadType.RightCurve, Player.InRoadType);

        // through the curve the distance grows, and the drift ends at its exit
        float start = Player.GetPosition();
        Assert.True(Drive(10, () => !Player.InDrift()));
        float curve = Player.GetPosition() - start;
        Assert.InRange(drifting.curCount, curve - 2, curve + 2);
        Assert.Equal(drifting.curCount.ToString(), shown.text);

        // at the level's end its drifts go to the achievements' and missions' totals and grade the level
        Assert.True(DriveToEnd());
        float total = GKManager.GetGKObject(1006).maxGrade;
        Assert.True(total > curve * 2);
        Assert.Equal(achieved + total, Save.GetAchSaveData().DriftDis, 3);
        Assert.Equal(mission + (int)total, Save.GetMissionData().Drift);
        Assert.Empty(Engine.Exceptions);
    }
}
