using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The race runtime (player, contacts, drift, buffs): races entered as a player enters them, from the
/// chapter screen's level through Ready's race button; contacts sent to the player's car as the engine would.
/// </summary>
public class RaceRuntimeTests
{
    /// <summary>
    /// Boots on a save that has left the opening race behind and has the level open (and what else the
    /// given step leaves in the save), enters the race from the hub (Chapters, the level, Continue, Ready's
    /// race button) and runs until the countdown is over.
    /// </summary>
    internal static PlayerObject EnterRace(int levelId, Action save = null)
    {
        Boot.Start();
        Save.GetGKData().firstEnter = false;
        GKManager.SetGKActive(levelId);
        if (save != null) save();

        Boot.PressStart();
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UIMain>().InShowing()));
        Engine.RunSeconds(0.5f);
        UIManager.GetUI<UIMain>().NaviToChapters();
        UIChapters chapters = UIManager.GetUI<UIChapters>();
        Assert.True(Boot.RunUntil(() => chapters.InShowing()));
        Engine.RunSeconds(0.5f);
        UILevel level = chapters.GetComponentsInChildren<UILevel>(true).First(l => l.id == levelId);
        level.gameObject.SendMessage("OnPress", true);
        Engine.Step();
        chapters.Continue();
        UIReady ready = UIManager.GetUI<UIReady>();
        Assert.True(Boot.RunUntil(() => ready.InShowing()));
        Engine.RunSeconds(0.5f);

        bool began = false;
        EventManager.RegisterEvent(EventKey.BeginRace, args => began = true);
        ready.Game();
        Assert.True(Boot.RunUntil(() => began));
        Assert.Equal(levelId, GKManager.CurGKId());
        return PlayerManager.GetPlayer();
    }

    /// <summary>A contact of the player's car with that collider, as the engine sends it.</summary>
    internal static void Touch(PlayerObject player, Collider other)
    {
        player.CarModel.SendMessage("OnTriggerEnter", other);
    }

    /// <summary>
    /// Runs the race until the condition holds, with the contacts the car meets on the way: the middle of
    /// each piece of road as the car enters it (the next piece streams in).
    /// </summary>
    static void DriveUntil(PlayerObject player, Func<bool> condition, float seconds = 60)
    {
        Assert.True(Boot.RunUntil(() =>
        {
            foreach (BoxCollider middle in UnityEngine.Object.FindObjectsOfType<BoxCollider>())
            {
                if (middle.name == SceneConst.RoadMiddle && !s_Passed.Contains(middle)
                    && Vector3.Distance(player.CarModel.transform.position, middle.transform.parent.position) < 1f)
                {
                    s_Passed.Add(middle);
                    Touch(player, middle);
                }
            }
            return condition();
        }, seconds));
    }

    static readonly System.Collections.Generic.List<Collider> s_Passed = new System.Collections.Generic.List<Collider>();

    /// <summary>Drives to the entry of the next curve, drifts through it and leaves it; the distance it drifted.</summary>
    static float DriftThroughNextCurve(PlayerObject player)
    {
        SceneSet entry = UnityEngine.Object.FindObjectsOfType<SceneSet>().Where(t => t.canDrift && !s_Passed.Contains(t.GetComponent<Collider>()))
            .OrderBy(t => Vector3.Distance(t.transform.position, player.CarModel.transform.position)).First();
        Transform exit = entry.transform.parent.Find(SceneConst.LevelTurn);
        DriveUntil(player, () => Vector3.Distance(player.CarModel.transform.position, entry.transform.position) < 0.6f);
        s_Passed.Add(entry.GetComponent<Collider>());
        float start = player.GetPosition();
        Touch(player, entry.GetComponent<Collider>());
        Assert.True(player.InDrift());
        DriveUntil(player, () => Vector3.Distance(player.CarModel.transform.position, exit.position) < 1.5f);
        Touch(player, exit.GetComponent<Collider>());
        Assert.False(player.InDrift());
        return player.GetPosition() - start;
    }

    /// <summary>The nearest car of the traffic ahead whose model is on the road.</summary>
    internal static NPCObject NearestTrafficCar()
    {
        NPCObject car = null;
        Assert.True(Boot.RunUntil(() =>
        {
            car = UnityEngine.Object.FindObjectsOfType<ObjectData>()
                .Where(d => d.objectType == ObjectType.NPC)
                .Select(d => NPCManager.GetNpcObject(d.objectId))
                .Where(n => n != null && n.NpcModel != null)
                .OrderBy(n => n.GetPosition()).FirstOrDefault();
            return car != null;
        }, 10));
        return car;
    }

    [Fact]
    public void ContactsWithTrafficHitTheCarAndCountAnOvertakeOnce()
    {
        NewProcess.Run(typeof(RaceRuntimeTests), nameof(TrafficContacts));
    }

    static void TrafficContacts()
    {
        PlayerObject player = EnterRace(1002);
        UIGame game = UIManager.GetUI<UIGame>();

        // a hit: the car loses the player's attack less its defence, the player half its speed and stops a moment
        NPCObject hit = NearestTrafficCar();
        int hp = hit.HP;
        float speed = player.GetCurMoveSpee();
        Touch(player, hit.NpcModel.GetComponent<Collider>());
        Assert.Equal(hp - (player.ack - hit.NpcRow.DEF), hit.HP);
        Assert.Equal(speed * (1 - Config.HitDropSpeed), player.GetCurMoveSpee(), 3);
        float stoppedAt = player.GetPosition();
        Engine.RunSeconds(Config.HitStopTime * 0.8f);
        Assert.Equal(stoppedAt, player.GetPosition());
        Engine.RunSeconds(Config.HitStopTime);
        Assert.True(player.GetPosition() > stoppedAt);

        // an overtake: the car came near (the raycast of PlayerObject.CheckOverTake: no physics here),
        // then the player passes through its overtake box, twice
        NPCObject passed = NearestTrafficCar();
        OverTakeCar.NearCar(passed.NpcId);
        Collider box = passed.NpcModel.transform.Find(CarConst.OverTakeBox).GetComponent<BoxCollider>();
        int overtakes = Save.GetAchSaveData().OverTakeCount;
        Touch(player, box);
        Touch(player, box);
        Assert.Equal(overtakes + 1, Save.GetAchSaveData().OverTakeCount);
        Assert.Equal(1, GKManager.CurGKObject().condition.curCount);
        Assert.Equal("1", game.goal.curLabel.text);
        Assert.Contains(BuffManager.MyBuffList, b => b.BuffId == Config.OverTakeBuff);

        // the car just passed is no hit
        speed = player.GetCurMoveSpee();
        hp = passed.HP;
        Touch(player, passed.NpcModel.GetComponent<Collider>());
        Assert.Equal(hp, passed.HP);
        Assert.Equal(speed, player.GetCurMoveSpee());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ACoinADriftAndTheFinishLineMakeTheLevelsReward()
    {
        NewProcess.Run(typeof(RaceRuntimeTests), nameof(DriftingLevel));
    }

    static void DriftingLevel()
    {
        PlayerObject player = EnterRace(1006);
        UIGame game = UIManager.GetUI<UIGame>();
        PackData pack = Save.GetPackData();
        int coinsBefore = pack.CoinCount;

        // the first coin on the road, touched when the car reaches it
        PropObject coin = UnityEngine.Object.FindObjectsOfType<PropObject>()
            .Where(p => p.PropHandleType == (int)PropHandleEvent.Candy).OrderBy(p => p.transform.position.z).First();
        Assert.True(Boot.RunUntil(() => player.CarModel.transform.position.z >= coin.transform.position.z));
        Touch(player, coin.GetComponent<Collider>());
        Assert.Equal(coin.Prop, PackManager.Coin);
        Assert.Equal(coin.Prop.ToString(), game.coinsLabel.text);

        // the curves: drifting from the entry to the exit of each counts the distance as the level's progress
        float curve1 = DriftThroughNextCurve(player);
        Assert.InRange(GKManager.CurGKObject().condition.curCount, curve1 - 1f, curve1);
        float curve2 = DriftThroughNextCurve(player);
        float drifted = GKManager.CurGKObject().condition.curCount;
        Assert.InRange(drifted, curve1 + curve2 - 2f, curve1 + curve2);
        Engine.RunSeconds(1);
        Assert.Equal(drifted, GKManager.CurGKObject().condition.curCount);

        // the finish line (laid at the level's end when the race begins) ends the level: its grade turns into
        // the reward the settlement shows
        RewardInfo reward = null;
        EventManager.RegisterEvent(EventKey.AccountInfo, args => reward = (RewardInfo)args[0]);
        float driftsBefore = Save.GetAchSaveData().DriftDis;
        GameObject finish = PropDispose.FixObjDict.Keys.First(o => o.GetComponent<PropObject>().PropHandleType == (int)PropHandleEvent.Stop);
        Touch(player, finish.GetComponent<Collider>());
        Assert.Equal(0, GKManager.CurGKId());
        Assert.Equal(GKRewardLevel.copper, reward.RewardLevel);
        Assert.Equal(120, reward.CoinBase);
        Assert.Equal(coin.Prop, reward.CoinGather);
        RewardProp chest = Assert.Single(reward.PropList);
        Assert.Equal(1002000, chest.Id);
        Assert.Equal(1002000, Assert.Single(chest.PropList).PropId);
        Assert.Equal(coinsBefore + coin.Prop + 120 + 1, pack.CoinCount);
        Assert.Equal(driftsBefore + drifted, Save.GetAchSaveData().DriftDis);
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UISettleSuccess>().InShowing()));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>A press on the race screen's button of that item, as NGUI sends it.</summary>
    static void PressItem(int propId)
    {
        UIItem item = UIManager.GetUI<UIGame>().handChange.items.First(i => i.id == propId);
        item.gameObject.SendMessage("OnPress", true);
        Engine.Step();
    }

    /// <summary>
    /// A hit on the nearest car of the traffic; whether the player lost speed (the car is hit either way).
    /// </summary>
    static bool HitSlowsThePlayer(PlayerObject player)
    {
        NPCObject car = NearestTrafficCar();
        int hp = car.HP;
        float speed = player.GetCurMoveSpee();
        Touch(player, car.NpcModel.GetComponent<Collider>());
        Assert.True(car.HP < hp);
        bool slowed = player.GetCurMoveSpee() < speed;
        Engine.RunSeconds(Config.HitStopTime * 2);
        return slowed;
    }

    [Fact]
    public void ShieldSprintAndMagnetChangeTheRaceForTheirTime()
    {
        NewProcess.Run(typeof(RaceRuntimeTests), nameof(Buffs));
    }

    static void Buffs()
    {
        PlayerObject player = EnterRace(1002);

        // the shield item: hits do not slow the car while it lasts
        PressItem(1001003);
        Assert.True(Shield.m_IsShield);
        // its hint: the shield's icon in a slot of the hints' row, gone when the shield ends
        BuffCD hint = BuffHintControl.instance.GetComponentsInChildren<BuffCD>().First(h => h.id == 1003);
        Assert.Equal("Icon_Shield", hint.GetComponent<UISprite>().spriteName);
        Assert.Equal(BuffHintControl.instance.roomParent.GetChild(hint.room).localPosition, hint.transform.localPosition);
        Assert.True(hint.gameObject.activeSelf);
        Assert.False(HitSlowsThePlayer(player));
        Engine.RunSeconds(CsvTable<Buff>.GetRow(1003).BuffTime - 2f);
        Assert.True(Shield.m_IsShield);
        Engine.RunSeconds(1.5f);
        Assert.False(Shield.m_IsShield);
        Assert.False(hint.gameObject.activeSelf);
        Assert.True(HitSlowsThePlayer(player));

        // the sprint item (HotWheels): the car turns into its robot, which hits do not slow, and back
        GameObject car = player.MeshModel;
        PressItem(1001002);
        Assert.True(Sprint.isTransform);
        Assert.NotEqual(car, player.MeshModel);
        Assert.True(player.MeshModel.activeSelf);
        Assert.False(car.activeSelf);
        Assert.False(HitSlowsThePlayer(player));
        Engine.RunSeconds(CsvTable<Buff>.GetRow(1008).BuffTime - 2f);
        Assert.True(Sprint.isTransform);
        Engine.RunSeconds(1.5f);
        Assert.False(Sprint.isTransform);
        Assert.Equal(car, player.MeshModel);
        Assert.True(car.activeSelf);

        // the magnet (the buff a chest can give) as a coin comes near: the coin its field around the car
        // reaches is pulled in and counted once, the pulled coin's own contact with the car adding nothing
        PropObject coin = null;
        DriveUntil(player, () =>
        {
            coin = UnityEngine.Object.FindObjectsOfType<PropObject>().FirstOrDefault(p => p.PropHandleType == (int)PropHandleEvent.Candy
                && p.gameObject.activeInHierarchy && Vector3.Distance(p.transform.position, player.CarBody.transform.position) < 10f);
            return coin != null;
        });
        BuffManager.Instance.UseBuff(1005);
        Assert.True(MagnetBuff.isAttract);
        Collider field = player.CarBody.transform.Find("magnet").GetComponent<Collider>();
        int coins = PackManager.Coin;
        coin.gameObject.SendMessage("OnTriggerEnter", field);
        Assert.True(Boot.RunUntil(() => Vector3.Distance(coin.transform.position, player.CarBody.transform.position) < 1f, 2));
        Touch(player, coin.GetComponent<Collider>());
        Assert.Equal(coins, PackManager.Coin);
        Assert.True(Boot.RunUntil(() => PackManager.Coin != coins, 2));
        Assert.Equal(coins + coin.Prop, PackManager.Coin);
        Engine.RunSeconds(CsvTable<Buff>.GetRow(1005).BuffTime - 1.5f);
        Assert.True(MagnetBuff.isAttract);
        Engine.RunSeconds(1.5f);
        Assert.False(MagnetBuff.isAttract);
        Assert.True(field == null, "the magnet's field is gone");
        Assert.Empty(Engine.Exceptions);
    }
}
