using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 10, jobs C7-C13: what happens in a race, entered as a player enters it. A first start leaves the
/// save of a player who has opened the chapter's levels up to the one played and races with the navigator
/// girl Lily; the next start enters that level from the title screen, the chapters and Ready.
/// </summary>
public class RaceJobsTests
{
    const string LevelSetting = "RACE_TESTS_LEVEL";

    /// <summary>The saves of a player left by a first start, by the newest level open.</summary>
    static readonly Dictionary<int, string> s_Saves = new Dictionary<int, string>();

    /// <summary>Runs the step in a race of the level, on a copy of a save that has the levels up to it open.</summary>
    static void Play(int level, string step)
    {
        Environment.SetEnvironmentVariable(LevelSetting, level.ToString());
        string save;
        if (!s_Saves.TryGetValue(level, out save))
        {
            NewProcess.Run(typeof(RaceJobsTests), nameof(SaveOfAPlayer));
            save = s_Saves[level] = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
        }
        string copy = save + "-" + step;
        Directory.CreateDirectory(copy);
        foreach (string file in Directory.GetFiles(save))
        {
            File.Copy(file, Path.Combine(copy, Path.GetFileName(file)), true);
        }
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", copy);
        NewProcess.Run(typeof(RaceJobsTests), step);
    }

    static int Level
    {
        get { return int.Parse(Environment.GetEnvironmentVariable(LevelSetting)); }
    }

    static void SaveOfAPlayer()
    {
        Boot.Start();
        Save.GetGKData().firstEnter = false;
        for (int id = Level / 1000 * 1000 + 1; id <= Level; id++)
        {
            GKManager.SetGKActive(id);
        }
        GirlSave girls = Save.GetGirlData();
        girls.Own(1001);
        girls.selected = 1001;
        Save.SaveData();
    }

    /// <summary>From the title screen to the hub, the chapters, the level, Ready and its start button.</summary>
    static UIGame EnterRace()
    {
        Boot.Start(false);
        Boot.PressStart();
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UIMain>().InShowing()));
        Engine.RunSeconds(1);

        UIManager.GetUI<UIMain>().NaviToChapters();
        UIChapters chapters = UIManager.GetUI<UIChapters>();
        Assert.True(Boot.RunUntil(() => chapters.InShowing()));
        Engine.RunSeconds(1);
        Transform level = chapters.group.transform.Find("chapter" + (Level / 1000 - 1) + "/" + (Level % 1000 - 1));
        level.gameObject.SendMessage("OnPress", true);
        chapters.Continue();

        UIReady ready = UIManager.GetUI<UIReady>();
        Assert.True(Boot.RunUntil(() => ready.InShowing()));
        Engine.RunSeconds(1);
        ready.Game();

        UIGame game = UIManager.GetUI<UIGame>();
        Assert.True(Boot.RunUntil(() => game.InShowing() && !game.readyGo.bStartTime && PlayerManager.GetPlayer().GetCurMoveSpee() > 1));
        Assert.Equal(Level, GKManager.CurGKId());
        Assert.Empty(Engine.Exceptions);
        return game;
    }

    /// <summary>The child of that name (Find would make one in a blank model).</summary>
    static GameObject Child(GameObject parent, string name)
    {
        foreach (Transform child in parent.transform)
        {
            if (child.name == name) return child.gameObject;
        }
        return null;
    }

    /// <summary>The road's trigger boxes, which the car drives into.</summary>
    static readonly string[] RoadTriggers = { SceneConst.RoadMiddle, SceneConst.EnterTurn, SceneConst.LevelTurn };

    /// <summary>Drives on until the condition holds and sends the contacts the engine would: the car's with the
    /// road's trigger boxes it enters, and with each prop the player wants as it reaches it, on both sides. (The car
    /// is taken to be in the prop's lane: steering is a job of its own.)</summary>
    static bool Drive(Func<bool> until, float seconds, params int[] wanted)
    {
        PlayerObject player = PlayerManager.GetPlayer();
        Collider body = player.CarBody.GetComponent<BoxCollider>();
        HashSet<GameObject> touched = new HashSet<GameObject>();
        return Boot.RunUntil(() =>
        {
            foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
            {
                Vector3 inBox = c.transform.InverseTransformPoint(player.CarBody.transform.position);
                if (Array.IndexOf(RoadTriggers, c.name) >= 0 && Mathf.Abs(inBox.x) <= 0.5f && Mathf.Abs(inBox.z) <= 0.5f && touched.Add(c.gameObject))
                {
                    player.CarModel.SendMessage("OnTriggerEnter", c);
                }
            }
            foreach (PropObject prop in UnityEngine.Object.FindObjectsOfType<PropObject>())
            {
                if (Array.IndexOf(wanted, prop.PropId) < 0 || Mathf.Abs(player.CarModel.transform.InverseTransformPoint(prop.transform.position).z) >= 1.5f || !touched.Add(prop.gameObject)) continue;
                // a coin's or chest's collider is made by the game; the others' come with their model
                Collider[] own = prop.GetComponents<Collider>();
                Collider c = own.Length > 0 ? own[0] : prop.GetComponent<BoxCollider>();
                prop.SendMessage("OnCollisionEnter", new Collision(body));
                player.CarModel.SendMessage("OnTriggerEnter", c);
            }
            return until();
        }, seconds);
    }

    // ---- C7 buffs ----

    [Fact]
    public void C7_EachBuffChangesWhatItShouldForItsTime()
    {
        Play(1005, nameof(Buffs));
    }

    static void Buffs()
    {
        EnterRace();
        PlayerObject player = PlayerManager.GetPlayer();
        float normal = 60f;

        // the start boost is nitro: faster for its 3 s
        Assert.True(player.GetTargetSpeed() > normal);
        Assert.True(Boot.RunUntil(() => BuffManager.MyBuffList.Count == 0, 4));
        Assert.Equal(normal, player.GetTargetSpeed(), 2);

        // the overtake boost: its speed and time raised by Lily's overtake bonus (+10 %, +1 s)
        BuffManager.Instance.UseBuff(1002);
        Engine.Step();
        Assert.Equal(normal + 8 * 1.1f, player.GetTargetSpeed(), 2);
        Engine.RunSeconds(2.5f);
        Assert.Equal(normal + 8 * 1.1f, player.GetTargetSpeed(), 2);
        Assert.True(Boot.RunUntil(() => BuffManager.MyBuffList.Count == 0, 2));
        Assert.Equal(normal, player.GetTargetSpeed(), 2);

        // sprint turns the car into its robot for 5 s
        GameObject car = player.MeshModel;
        BuffManager.Instance.UseBuff(1008);
        Engine.Step();
        Assert.True(Sprint.isTransform);
        Assert.NotSame(car, player.MeshModel);
        Assert.True(player.MeshModel.activeSelf);
        Assert.False(car.activeSelf);
        Engine.RunSeconds(4.5f);
        Assert.True(Sprint.isTransform);
        Assert.True(Boot.RunUntil(() => !Sprint.isTransform, 2));
        Assert.Same(car, player.MeshModel);
        Assert.True(car.activeSelf);

        // phantom: the car's shader goes additive for 4 s
        BuffManager.Instance.UseBuff(1007);
        Engine.Step();
        Assert.True(Phantom.isPhantom);
        Renderer mesh = player.MeshModel.transform.Find("Mesh").renderer;
        Assert.Equal("Mobile/Particles/Additive", mesh.material.shader.name);
        Engine.RunSeconds(3.5f);
        Assert.True(Phantom.isPhantom);
        Assert.True(Boot.RunUntil(() => !Phantom.isPhantom, 2));
        Assert.Same(BuffManager.CarCurMat, mesh.material);

        // magnet: a trigger around the car draws coins, for 6 s
        BuffManager.Instance.UseBuff(1005);
        Engine.Step();
        Assert.True(MagnetBuff.isAttract);
        GameObject magnet = Child(player.CarBody, "magnet");
        Assert.True(magnet.GetComponent<SphereCollider>().isTrigger);
        Engine.RunSeconds(5.5f);
        Assert.True(MagnetBuff.isAttract);
        Assert.True(Boot.RunUntil(() => !MagnetBuff.isAttract, 2));
        Engine.Step();
        Assert.False(magnet);

        // shield for 5 s; a bomb's slowing, which the shield excludes, does not take meanwhile
        BuffManager.Instance.UseBuff(1003);
        Engine.Step();
        Assert.True(Shield.m_IsShield);
        BuffManager.Instance.UseBuff(1004);
        Engine.Step();
        Assert.Single(BuffManager.MyBuffList);
        Assert.Equal(normal, player.GetTargetSpeed(), 2);
        Engine.RunSeconds(4.5f);
        Assert.True(Shield.m_IsShield);
        Assert.True(Boot.RunUntil(() => !Shield.m_IsShield, 2));

        Assert.Empty(Engine.Exceptions);
    }

    // ---- C9 items ----

    /// <summary>A press on an item slot of the race screen.</summary>
    static void Press(UIItem slot)
    {
        slot.gameObject.SendMessage("OnPress", true);
        Engine.Step();
    }

    [Fact]
    public void C9_TheItemSlotsFireTheirItemAndAnEmptyOneBuysOneForDiamonds()
    {
        Play(1005, nameof(Items));
    }

    static void Items()
    {
        UIGame game = EnterRace();
        PackData pack = Save.GetPackData();
        UIItem missile = game.handChange.items[0], hotWheels = game.handChange.items[1], shield = game.handChange.items[2];
        Assert.Equal(new[] { 1001001, 1001002, 1001003 }, new[] { missile.id, hotWheels.id, shield.id });
        Assert.Equal(3, pack.CommonProps["1001002"]);

        // the hot wheels sprint; the other slots wait while it runs
        Press(hotWheels);
        Assert.Equal(2, pack.CommonProps["1001002"]);
        Assert.True(Sprint.isTransform);
        Assert.True(hotWheels.isCd && missile.isCd && shield.isCd);
        Press(shield);
        Assert.Equal(3, pack.CommonProps["1001003"]);
        Assert.False(Shield.m_IsShield);

        // the shield, once the sprint is over
        Assert.True(Boot.RunUntil(() => !shield.isCd, 6));
        Press(shield);
        Assert.Equal(2, pack.CommonProps["1001003"]);
        Assert.True(Shield.m_IsShield);

        // the last two hot wheels, each after the slot's cooldown: then it is empty and offers to buy one
        for (int left = 1; left >= 0; left--)
        {
            Assert.True(Boot.RunUntil(() => !hotWheels.isCd, 11));
            Press(hotWheels);
            Assert.Equal(left, pack.CommonProps["1001002"]);
        }
        GameObject buy = hotWheels.transform.Find("Buy").gameObject;
        Assert.True(buy.activeSelf);

        // an empty slot buys one for a diamond, the next one costs two
        int diamonds = pack.DiamondCount;
        Assert.True(Boot.RunUntil(() => !hotWheels.isCd, 11));
        Press(hotWheels);
        Assert.Equal(diamonds - 1, pack.DiamondCount);
        Assert.Equal(1, pack.CommonProps["1001002"]);
        Assert.False(buy.activeSelf);
        Assert.Equal("2", hotWheels.diamond.text);
        Press(hotWheels);
        Assert.Equal(0, pack.CommonProps["1001002"]);
        Assert.True(Sprint.isTransform);
        Assert.Empty(Engine.Exceptions);
    }

    // ---- C10 missiles ----

    [Fact]
    public void C10_AFiredMissileSlowsTheRivalItHitsOrWrecksTraffic()
    {
        Play(1004, nameof(Missiles));
    }

    /// <summary>The race's cars other than the player's: rivals (actors) and traffic.</summary>
    static List<NPCObject> Cars(bool actors)
    {
        List<NPCObject> cars = new List<NPCObject>();
        for (int id = 0; id < 100; id++)
        {
            NPCObject npc = NPCManager.GetNpcObject(id);
            if (npc != null && npc.NpcModel != null && npc.IsActor == actors && !npc.IsInDie()) cars.Add(npc);
        }
        return cars;
    }

    /// <summary>Once the missile slot is ready and a car of the kind is just ahead, fires the missile at it and
    /// sends its contact when it reaches the car, as the engine would.</summary>
    static NPCObject Hit(UIGame game, bool rival)
    {
        PlayerObject player = PlayerManager.GetPlayer();
        Predicate<NPCObject> justAhead = npc => npc.GetPosition() > player.GetPosition() && npc.GetPosition() < player.GetPosition() + 20;
        Assert.True(Boot.RunUntil(() => !game.handChange.items[0].isCd && Cars(rival).Exists(justAhead), 10));
        NPCObject car = Cars(rival).Find(justAhead);
        Press(game.handChange.items[0]);
        MissileEvent missile = null;
        Assert.True(Boot.RunUntil(() => (missile = UnityEngine.Object.FindObjectOfType<MissileEvent>()) != null, 1));
        Assert.True(Boot.RunUntil(() => Vector3.Distance(missile.transform.position, car.NpcModel.transform.position) < 3, 5));
        missile.SendMessage("OnCollisionEnter", new Collision(car.MeshModel.GetComponent<BoxCollider>()));
        return car;
    }

    static void Missiles()
    {
        UIGame game = EnterRace();

        // a rival hit by a missile is slowed and flashes red for 3 s
        NPCObject rival = Hit(game, true);
        Assert.True(rival.MissileOverTake);
        float at = rival.GetPosition();
        Engine.RunSeconds(0.5f);
        Assert.True(rival.GetPosition() - at < rival.NpcRow.MaxSpeed / 3.6f * 0.5f / 2);
        Assert.Equal("Transparent/Diffuse", rival.NpcModel.transform.Find("Mesh").renderer.material.shader.name);
        Assert.True(Boot.RunUntil(() => !rival.MissileOverTake, 3.5f));
        Assert.Same(rival.NpcMat, rival.NpcModel.transform.Find("Mesh").renderer.material);

        // a car that is not a rival, hit by a missile, is wrecked
        NPCObject traffic = Hit(game, false);
        Assert.True(traffic.IsInDie());
        Assert.Equal(1, Save.GetPackData().CommonProps["1001001"]);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C10_AMissileThatHitsOneRivalAndThenTheOtherRestoresEachToItsOwnLook()
    {
        Play(2005, nameof(MissileThroughBothRivals));
    }

    static void MissileThroughBothRivals()
    {
        UIGame game = EnterRace();
        PlayerObject player = PlayerManager.GetPlayer();

        // fired right behind a rival with the next one near, the missile hits the first and goes on to the next
        List<NPCObject> rivals = null;
        Assert.True(Boot.RunUntil(() =>
        {
            rivals = Cars(true).FindAll(r => r.GetPosition() > player.GetPosition());
            rivals.Sort((a, b) => a.GetPosition().CompareTo(b.GetPosition()));
            return !game.handChange.items[0].isCd && rivals.Count >= 2 && rivals[0].GetPosition() < player.GetPosition() + 6
                && rivals[1].GetPosition() < player.GetPosition() + 35;
        }, 30));
        rivals.RemoveRange(2, rivals.Count - 2);
        Press(game.handChange.items[0]);
        MissileEvent missile = null;
        Assert.True(Boot.RunUntil(() => (missile = UnityEngine.Object.FindObjectOfType<MissileEvent>()) != null, 1));
        foreach (NPCObject rival in rivals)
        {
            Assert.True(Boot.RunUntil(() => Vector3.Distance(missile.transform.position, rival.NpcModel.transform.position) < 3, 1.5f));
            missile.SendMessage("OnCollisionEnter", new Collision(rival.MeshModel.GetComponent<BoxCollider>()));
        }

        // the first wears its own material again, the second flashes for its 3 s and then does too
        Assert.False(rivals[0].MissileOverTake);
        Assert.True(rivals[1].MissileOverTake);
        Assert.True(Boot.RunUntil(() => !rivals[1].MissileOverTake, 3.5f));
        Assert.All(rivals, r => Assert.Same(r.NpcMat, r.NpcModel.transform.Find("Mesh").renderer.material));
        Assert.Empty(Engine.Exceptions);
    }

    // ---- C11 pause ----

    [Fact]
    public void C11_PauseContinueRestartAndQuitTheRace()
    {
        Play(1005, nameof(PauseMenu));
    }

    static void PauseMenu()
    {
        UIGame game = EnterRace();
        PlayerObject player = PlayerManager.GetPlayer();
        PauseMenu menu = UIManager.GetUI<PauseMenu>();
        int coins = Save.GetPackData().CoinCount;

        // paused by the remote's back, the car and the clock stand still
        FrontEndTests.Press(KeyCode.Escape);
        Assert.True(menu.isEnabled && UIGame.isPause);
        float at = player.GetPosition(), past = game.past;
        Engine.RunSeconds(1);
        Assert.Equal(at, player.GetPosition());
        Assert.Equal(past, game.past);

        // on again
        Boot.Tap(menu.btn_continue);
        Engine.RunSeconds(1);
        Assert.False(menu.isEnabled || UIGame.isPause);
        Assert.True(player.GetPosition() > at + 5);
        Assert.True(game.past > past);

        // restarted from the start line, with a new countdown
        Boot.Tap(game.transform.Find("AnchorRT/Pause"));
        Boot.Tap(menu.btn_restart);
        Assert.Empty(Engine.Exceptions);
        Assert.True(Boot.RunUntil(() => game.InShowing() && game.readyGo.bStartTime));
        Assert.False(UIGame.isPause);
        player = PlayerManager.GetPlayer();
        Assert.Equal(10, player.GetPosition(), 1);
        Assert.Equal(1005, GKManager.CurGKId());
        Assert.True(Boot.RunUntil(() => player.GetPosition() > 20, 6));

        // quit: back to Ready, the race left without rewards
        Boot.Tap(game.transform.Find("AnchorRT/Pause"));
        Boot.Tap(menu.btn_quit);
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UIReady>().InShowing(), 3));
        Assert.False(game.InShowing());
        Assert.Null(PlayerManager.GetPlayer());
        Assert.Equal(0, GKManager.CurGKId());
        Assert.Equal(coins, Save.GetPackData().CoinCount);
        Assert.Empty(Engine.Exceptions);
    }

    // ---- C12 revive ----

    [Fact]
    public void C12_OnFailureTheRevivePopupBuysTimeForDiamondsOrOpensTheTopUpOrSkipsToTheResult()
    {
        Play(1005, nameof(Revive));
        Play(1005, nameof(ReviveSkipped));
    }

    /// <summary>Races until the clock runs out short of the finish: the race stops for the popup.</summary>
    static UIRevive RaceToRevive()
    {
        EnterRace();
        UIRevive revive = UIManager.GetUI<UIRevive>();
        Assert.True(Boot.RunUntil(() => revive.InShowing(), 70));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("10秒+氮气", revive.hintLabel.text);
        return revive;
    }

    static void Revive()
    {
        UIRevive revive = RaceToRevive();
        PackData pack = Save.GetPackData();
        pack.Cost(MoneyType.Diamond, 15, out bool spent);
        Assert.True(spent);

        // too few diamonds: the top-up opens, and its pack, paid, makes the revive affordable
        Boot.Tap(revive.bounceGroup);
        UIQuickPayment topUp = UIManager.GetUI<UIQuickPayment>();
        Assert.True(topUp.InShowing());
        Assert.Equal(5, pack.DiamondCount);
        Pay.AnswerNextPaid();
        Boot.Tap(topUp.transform.Find("Ok"));
        Assert.False(topUp.InShowing());
        int diamonds = pack.DiamondCount;
        Assert.True(diamonds >= 10);

        // the revive costs 10 diamonds and gives 10 s more, with nitro
        Boot.Tap(revive.bounceGroup);
        Assert.False(revive.InShowing());
        Assert.Equal(diamonds - 10, pack.DiamondCount);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1006, BuffManager.MyBuffList[0].BuffId);
        Engine.RunSeconds(5);
        Assert.Equal(1005, GKManager.CurGKId());
        Assert.Empty(Engine.Exceptions);
    }

    static void ReviveSkipped()
    {
        UIRevive revive = RaceToRevive();

        // skipped, the popup goes to the result: a failure
        Boot.Tap(revive.transform.Find("Btn_Skip"));
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UISettleFail>().InShowing(), 5));
        Assert.Equal(0, GKManager.CurGKId());
        Assert.Equal(20, Save.GetPackData().DiamondCount);
        Assert.Empty(Engine.Exceptions);
    }

    // ---- C8 pickups ----

    [Fact]
    public void C8_CoinsChestsKeysBombsAndClocksDoWhatTheirPropSays()
    {
        Play(1003, nameof(Pickups));
    }

    static void Pickups()
    {
        UIGame game = EnterRace();
        PlayerObject player = PlayerManager.GetPlayer();
        Condition gather = GKManager.CurGKObject().condition;
        Assert.True(Boot.RunUntil(() => BuffManager.MyBuffList.Count == 0, 4));

        // a pile of coins: two coins each, counted on the race screen
        Assert.True(Drive(() => PackManager.Coin > 0, 20, 1003));
        Assert.Equal(2, PackManager.Coin);
        Assert.Equal("2", game.coinsLabel.text);

        // a key: one more of the five the level asks for
        Assert.True(Drive(() => gather.curCount > 0, 10, 1007));
        Assert.Equal(1, gather.curCount);
        Assert.Equal("1", game.goal.curLabel.text);

        // a bomb slows the car for 2 s
        Assert.True(Drive(() => BuffManager.MyBuffList.Count > 0, 10, 1008));
        Assert.Equal(1004, BuffManager.MyBuffList[0].BuffId);
        Assert.Equal(50, player.GetTargetSpeed(), 2);
        Assert.True(Boot.RunUntil(() => BuffManager.MyBuffList.Count == 0, 3));

        // a clock adds 10 s to the race's time
        string before = game.goal.timing.secLabel.text;
        Assert.True(Drive(() => game.goal.extraLabel.text == "+10s", 10, 1006));
        Engine.Step();
        Assert.True(float.Parse(game.goal.timing.secLabel.text) > float.Parse(before) + 5);

        // a chest gives one of its buffs: nitro, shield or magnet
        Assert.True(Drive(() => BuffManager.MyBuffList.Count > 0, 10, 1004));
        Assert.Contains(BuffManager.MyBuffList[0].BuffId, new[] { 6, 7, 1005 });
        Assert.Empty(Engine.Exceptions);
    }

    // ---- C13 settlement ----

    [Fact]
    public void C13_TheResultScreenPaysCoinsCupsAndUnlocksOpensChestsAndGoesOnToTheNextLevel()
    {
        Play(1004, nameof(Settlement));
    }

    static void Settlement()
    {
        EnterRace();
        PackData pack = Save.GetPackData();
        int coins = pack.CoinCount, diamonds = pack.DiamondCount, shields = pack.CommonProps["1001003"];
        Assert.False(Save.GetGirlData().unlock.Check(1002));
        Assert.False(GKManager.GetGKObject(1005).active);

        // the coins on the way, then the finish line, ahead of both rivals and within 40 s: gold
        int collected = 0;
        Assert.True(Drive(() => { collected = Math.Max(collected, PackManager.Coin); return GKManager.CurGKId() == 0; }, 70, 1003, 1005));
        Assert.True(collected > 0);
        UISettleSuccess result = UIManager.GetUI<UISettleSuccess>();
        Assert.True(Boot.RunUntil(() => result.InShowing(), 5));
        Assert.Equal(GKRewardLevel.gold, GKManager.GetGKObject(1004).MaxRLevel);

        // paid: the coins collected, the level's 120, Lily's 10 % of those collected, and the gold medal's
        // chests: a coin, a shield and a diamond
        int bonus = collected / 10;
        Assert.Equal(coins + collected + 120 + bonus + 1, pack.CoinCount);
        Assert.Equal(diamonds + 1, pack.DiamondCount);
        Assert.Equal(shields + 1, pack.CommonProps["1001003"]);
        Assert.Equal((collected + 120 + bonus).ToString(), result.coinSettle.totalLabel.text);

        // the golden cup, the girl Rose that the level unlocks, and the next level
        Assert.Equal(1, pack.cups);
        Assert.True(Save.GetGirlData().unlock.Check(1002));
        Assert.True(GKManager.GetGKObject(1005).active);

        // the three chests open on a tap, the coin's adds to the total shown; then the buttons show
        UIOpenChest chests = ResultControl.instance.openChest;
        Assert.False(result.btns.activeSelf);
        for (int i = 0; i < 3; i++)
        {
            Assert.True(chests.unused[i].gameObject.activeSelf);
            Boot.Tap(chests.unused[i]);
            Assert.EndsWith("_open", chests.unused[i].sprite.spriteName);
        }
        Assert.False(chests.unused[3].gameObject.activeSelf);
        Assert.Equal((collected + 120 + bonus + 1).ToString(), result.coinSettle.totalLabel.text);
        Assert.True(Boot.RunUntil(() => result.btns.activeSelf, 2));

        // then the race's mission progress: the day's drift mission, done in this race
        MissionProgress drift = MPControl.instance.parent.GetComponentsInChildren<MissionProgress>(true)[0];
        Assert.True(Boot.RunUntil(() => drift.gameObject.activeSelf, 2));
        Assert.Equal("漂移10次", drift.introLabel.text);
        Assert.Equal("10/10", drift.progressLabel.text);

        // on: Ready for the next level, whose race starts with no mission progress of this one
        Boot.Tap(result.nextLevelBtn);
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UIReady>().InShowing() && !result.InShowing(), 3));
        Assert.Equal(1005, RaceLevel.instance.id);
        UIManager.GetUI<UIReady>().Game();
        Assert.True(Boot.RunUntil(() => GKManager.CurGKId() == 1005, 10));
        Assert.Empty(MissionManager.Instance.ShowMissionList);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C13_AFailedRaceShowsTheFailGuideAndRetriesTheLevel()
    {
        Play(1005, nameof(Retry));
    }

    [Fact]
    public void C13_TheFailGuidesShortcutLeavesTheResultForItsScreen()
    {
        Play(1005, nameof(FailGuide));
    }

    [Fact]
    public void C13_AFailedRacesResultOffersTheGiftPackWhoseCloseBeginsTheMissionToasts()
    {
        Play(1005, nameof(GiftOffer));
    }

    /// <summary>Runs the race out of time and skips the revive: the fail screen.</summary>
    static UISettleFail Fail()
    {
        UIRevive revive = UIManager.GetUI<UIRevive>();
        Assert.True(Boot.RunUntil(() => revive.InShowing(), 60));
        Boot.Tap(revive.transform.Find("Btn_Skip"));
        UISettleFail result = UIManager.GetUI<UISettleFail>();
        Assert.True(Boot.RunUntil(() => result.InShowing(), 5));
        return result;
    }

    static void Retry()
    {
        EnterRace();
        PackData pack = Save.GetPackData();
        int coins = pack.CoinCount;

        // no medal, no base coins, nothing unlocked; the fail guide over the result
        UISettleFail result = Fail();
        UIFailGuide guide = UIManager.GetUI<UIFailGuide>();
        Assert.True(Boot.RunUntil(() => guide.InShowing() && result.btns.activeSelf, 2));
        Assert.Equal(GKRewardLevel.notPass, GKManager.GetGKObject(1005).MaxRLevel);
        Assert.Equal(coins, pack.CoinCount);
        Assert.False(GKManager.GetGKObject(1006).active);

        // the guide closed, retry: Ready for the same level, and the race again
        Boot.Tap(guide.close);
        Assert.False(guide.InShowing());
        Boot.Tap(result.retry);
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UIReady>().InShowing() && !result.InShowing(), 3));
        Assert.Equal(1005, RaceLevel.instance.id);
        UIManager.GetUI<UIReady>().Game();
        Assert.True(Boot.RunUntil(() => GKManager.CurGKId() == 1005 && PlayerManager.GetPlayer() != null, 10));

        // failed a second time in a row: a trial of a better car is offered instead of the guide
        Fail();
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UITrialPopup>().InShowing(), 2));
        Assert.False(guide.InShowing());
        Assert.Empty(Engine.Exceptions);
    }

    static void GiftOffer()
    {
        EnterRace();
        AchDispose.DriftDis(10); // the race's drifts: the day's drift mission done, a toast for the results
        UISettleFail result = Fail();
        UIFailGuide guide = UIManager.GetUI<UIFailGuide>();
        Assert.True(Boot.RunUntil(() => guide.InShowing() && result.btns.activeSelf, 2));
        Boot.Tap(guide.close);

        // the guide's close begins the toasts, which show and go
        MissionProgress toast = MPControl.instance.parent.GetComponentsInChildren<MissionProgress>(true)[0];
        Assert.True(Boot.RunUntil(() => toast.gameObject.activeSelf, 1));
        Assert.True(Boot.RunUntil(() => !toast.gameObject.activeSelf, 10));

        // the gift pack among the result's buttons: its offer, whose close begins the toasts again
        Boot.Tap(Assert.Single(result.btns.GetComponentsInChildren<QuickBuy>(true)));
        UIGiftPay offer = UIManager.GetUI<UIGiftPay>();
        Assert.True(offer.InShowing());
        Assert.Equal("10", offer.moneyLab.text);
        Boot.Tap(offer.closeBtn);
        Assert.False(offer.InShowing());
        Assert.True(Boot.RunUntil(() => toast.gameObject.activeSelf, 1));
        Assert.Empty(Engine.Exceptions);
    }

    static void FailGuide()
    {
        EnterRace();
        UISettleFail result = Fail();
        UIFailGuide guide = UIManager.GetUI<UIFailGuide>();
        Assert.True(Boot.RunUntil(() => guide.InShowing(), 2));
        Boot.Tap(guide.naviToUpgrade);
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UICarUpgrade>().InShowing() && !result.InShowing(), 3));
        Assert.False(guide.InShowing());
        Assert.Null(PlayerManager.GetPlayer());
        Assert.Empty(Engine.Exceptions);
    }
}
