using System;
using System.Collections.Generic;
using System.IO;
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

    /// <summary>
    /// Runs the step on a copy of the game's data in which one file has that text changed, as the maker of a
    /// level or a table may write it.
    /// </summary>
    static void RunWithData(string file, string from, string to, string step)
    {
        string dir = Boot.CopyData();
        string changed = Path.Combine(dir, "StreamingAssets", file);
        string text = File.ReadAllText(changed);
        Assert.Contains(from, text);
        File.WriteAllText(changed, text.Replace(from, to));
        try
        {
            NewProcess.Run(typeof(RaceRuntimeTests), step);
        }
        finally
        {
            Boot.DropData(dir);
        }
    }

    [Fact]
    public void ANormalPropWithoutSpacingIsLeftOffTheRoad()
    {
        RunWithData("Task/1002.xml", "<propDis>250</propDis>", "<propDis>0</propDis>", nameof(PropWithoutSpacing));
    }

    static void PropWithoutSpacing()
    {
        EnterRace(1002);
        Engine.RunSeconds(1);
        PropObject[] props = UnityEngine.Object.FindObjectsOfType<PropObject>();
        Assert.DoesNotContain(props, p => p.PropId == 1004);
        Assert.Contains(props, p => p.PropId == 1003);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EveryPileOfCoinsIsLaidWholeInALineOrAZigzag()
    {
        RunWithData("Task/1002.xml", "<propNumProb>3:50;5:50</propNumProb>", "<propNumProb>3:50;6:50</propNumProb>", nameof(CoinPiles));
    }

    static void CoinPiles()
    {
        PlayerObject player = EnterRace(1002);
        float at = player.GetPosition();
        DriveUntil(player, () => player.GetPosition() > at + 600);
        Engine.RunSeconds(1);

        // the piles' coins, each with the coins 2 m from it (the next of its pile; piles lie 80 m apart)
        List<List<Transform>> piles = new List<List<Transform>>();
        foreach (Transform group in PropDispose.RoadObjDict.Values)
        {
            foreach (PropObject coin in group.GetComponentsInChildren<PropObject>(true).Where(p => p.PropId == 1003))
            {
                List<Transform> pile = piles.FirstOrDefault(l => l.Any(c => Vector3.Distance(c.position, coin.transform.position) < 10f));
                if (pile == null) piles.Add(pile = new List<Transform>());
                pile.Add(coin.transform);
            }
        }
        Func<List<Transform>, bool> zigzag = pile => pile.Any(c => Mathf.Abs(Vector3.Dot(pile[0].position - c.position, pile[0].right)) > 2f);
        Assert.All(piles, pile => Assert.Contains(pile.Count, new[] { 3, 6 }));
        Assert.Contains(piles, pile => pile.Count == 3 && zigzag(pile));
        Assert.Contains(piles, pile => pile.Count == 6 && zigzag(pile));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ACoinWithoutASoundPulledByTheMagnetCountsToo()
    {
        RunWithData("Csv/Prop.csv", "|41|0|220|", "|41|0|0|", nameof(SilentCoin));
    }

    static void SilentCoin()
    {
        PlayerObject player = EnterRace(1002);
        PropObject coin = null;
        DriveUntil(player, () =>
        {
            coin = UnityEngine.Object.FindObjectsOfType<PropObject>().FirstOrDefault(p => p.PropHandleType == (int)PropHandleEvent.Candy
                && p.gameObject.activeInHierarchy && Vector3.Distance(p.transform.position, player.CarBody.transform.position) < 10f);
            return coin != null;
        });
        Assert.Equal(0, CsvTable<Prop>.GetRow(coin.PropId).Sound);
        BuffManager.Instance.UseBuff(1005);
        int coins = PackManager.Coin;
        coin.gameObject.SendMessage("OnTriggerEnter", player.CarBody.transform.Find("magnet").GetComponent<Collider>());
        Assert.True(Boot.RunUntil(() => PackManager.Coin != coins, 2));
        Assert.Equal(coins + coin.Prop, PackManager.Coin);
        Assert.Equal(coin.Prop.ToString(), UIManager.GetUI<UIGame>().coinsLabel.text);
        Engine.Step();
        Assert.True(coin == null || !coin.gameObject.activeSelf, "the coin is taken off the road");
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AFourthHintedBuffWorksWithoutAHintUntilARoomFrees()
    {
        NewProcess.Run(typeof(RaceRuntimeTests), nameof(FourHintedBuffs));
    }

    static void FourHintedBuffs()
    {
        EnterRace(1002);

        // the start boost, the shield item and a chest's shield take the three rooms of the hints' row
        Assert.Contains(BuffManager.MyBuffList, b => b.BuffId == 1006);
        PressItem(1001003);
        BuffManager.Instance.UseBuff(7);
        Func<int[]> shown = () => BuffHintControl.instance.GetComponentsInChildren<BuffCD>()
            .Where(h => h != BuffHintControl.instance.cdPrefab).Select(h => h.id).OrderBy(id => id).ToArray();
        Assert.Equal(new[] { 7, 1003, 1006 }, shown());

        // a chest's magnet meanwhile works, without a hint
        BuffManager.Instance.UseBuff(1005);
        Assert.True(MagnetBuff.isAttract);
        Assert.Equal(new[] { 7, 1003, 1006 }, shown());

        // once the start boost is over, the next hinted buff takes its room
        Assert.True(Boot.RunUntil(() => !BuffManager.MyBuffList.Exists(b => b.BuffId == 1006), 4));
        BuffManager.Instance.UseBuff(6);
        Assert.Equal(new[] { 6, 7, 1003 }, shown());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AStackingBoostExtendsItsOwnBuffAndLeavesTheOthers()
    {
        RunWithData("Csv/Buff.csv", "1002|2|1|102:8;103:4|0|2||1002|", "1002|2|1|102:8;103:4|0|2|||", nameof(StackedBoost));
    }

    static void StackedBoost()
    {
        EnterRace(1002);

        // the overtake boost, then the shield item, then the boost again: it stacks onto the boost
        BuffManager.Instance.UseBuff(1002);
        PressItem(1001003);
        BuffManager.Instance.UseBuff(1002);
        Assert.True(Shield.m_IsShield);
        Assert.Single(BuffManager.MyBuffList, b => b.BuffId == 1002);
        Assert.Single(BuffManager.MyBuffList, b => b.BuffId == 1003);
        Engine.RunSeconds(CsvTable<Buff>.GetRow(1002).BuffTime + 1f);
        Assert.Contains(BuffManager.MyBuffList, b => b.BuffId == 1002);
        Assert.True(Shield.m_IsShield);
        Assert.Empty(Engine.Exceptions);
    }
}
