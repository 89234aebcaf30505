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
    /// Boots on a save that has left the opening race behind and has the level open, enters the race
    /// from the hub (Chapters, the level, Continue, Ready's race button) and runs until the countdown is over.
    /// </summary>
    internal static PlayerObject EnterRace(int levelId)
    {
        Boot.Start();
        Save.GetGKData().firstEnter = false;
        GKManager.SetGKActive(levelId);

        UIStart title = UIManager.GetUI<UIStart>();
        Boot.Tap(title.btn_Start);
        Assert.True(Boot.RunUntil(() => title.btn_Start.gameObject.activeInHierarchy));
        Boot.Tap(title.btn_Start);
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

    /// <summary>The nearest car of the traffic ahead whose model is on the road.</summary>
    static NPCObject NearestTrafficCar()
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
}
