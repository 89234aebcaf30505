using UnityEngine;
using System.Collections.Generic;

public class OverTakeData {
    public int npcId;
    /// <summary>
    /// Player-minus-NPC distance, recorded while the NPC is ahead by more than
    /// Config.IsOverTakeDis; 0 means nothing has been recorded yet.
    /// </summary>
    public float lastPoint;
    public OverTakeData(int pNpcId) { 
        npcId = pNpcId;
        lastPoint = 0;
    }
}

public class OverTakeCar {
    private static int overTakeCount = 0;
    /// <summary>
    /// Scratch list, so that removal happens after the dictionary has been iterated.
    /// </summary>
    private static List<int> removeList = new List<int>();
    /// <summary>
    /// NPCs being approached, by id; NearCar ignores ids that are already present.
    /// </summary>
    private static Dictionary<int, OverTakeData> lockNpcDict = new Dictionary<int, OverTakeData>();

    public static void ResetOverTake() { 
        overTakeCount = 0;
        lockNpcDict.Clear();
    }

    public static void NearCar(int pNpcId) {        
        // An NPC that is already locked gets neither a second entry nor a second StartOverTake.
        if (lockNpcDict.ContainsKey(pNpcId))
        {
            return;
        }
        lockNpcDict.Add(pNpcId, new OverTakeData(pNpcId));
        PlayerRun.StartOverTake();
    }

    public static bool TryOverTakeCar() {
        if (lockNpcDict.Count <= 0)
        {
            // Returns true only when no locked cars remain, or when there is no player.
            return true;
        }
        float disToPlayer = 0;
        PlayerObject playerObj = PlayerManager.GetPlayer();
        if (playerObj == null)
            return true;
        float playerPoint = playerObj.GetPosition();
        NPCObject npcObj = null;
        foreach (KeyValuePair<int, OverTakeData> pair in lockNpcDict)
        {
            npcObj = NPCManager.GetNpcObject(pair.Key);
            if (npcObj == null)
            {
                removeList.Add(pair.Key);
                continue;
            }
            // Positive when the player is ahead of the NPC.
            disToPlayer = (playerPoint - npcObj.GetPosition());
            // The NPC is dropped once the distance falls below the recorded value. For example, if
            // -15 was recorded, a later -25 removes it. A recorded 0 counts as not recorded.
            if (disToPlayer < pair.Value.lastPoint && pair.Value.lastPoint != 0)
            { 
                //跑着跑着，距离远了。说明超过了
                removeList.Add(pair.Key);
            }
            else if (disToPlayer < -Config.IsOverTakeDis)
                pair.Value.lastPoint = disToPlayer;
        }
        foreach (int npcId in removeList)
        {
            lockNpcDict.Remove(npcId);
        }
        removeList.Clear();
        // Returns false whenever entries existed at the start of the call, even if all were
        // removed just now; the next call then returns true.
        return false;
    }

    public static bool TryOverTake(int pNpcId) {
        // Only locked ids can be overtaken; any other id does nothing and returns false.
        if (!lockNpcDict.ContainsKey(pNpcId))
        {
            return false;
        }
		NPCObject npc = NPCManager.GetNpcObject(pNpcId);
		if(npc!=null)
		{
			npc.beOverTake = true;
		}
        lockNpcDict.Remove(pNpcId);
            overTakeCount++;
            // The streak count is passed to achievements, the OverTake event and the hint.
            AchDispose.OverTake(overTakeCount);
            GirlVoiceControl.instance.Speak(GirlVoiceType.OverTake);
            AudioManager.Instance.PlayAudio(215);
            EventManager.TriggerEvent(EventKey.OverTake, false, overTakeCount);

            // Requires a player. For example, screen x 400 on an 800-wide screen gives 400 / 1600
            // = 0.25.
            float screenX = Camera.main.WorldToScreenPoint(PlayerManager.GetPlayer().CarBody.transform.position).x;

            screenX = screenX / (Screen.width * 2);
            UIManager.GetUI<UIGame>().otHint.Show(overTakeCount, screenX);
            // Removing the pending reset before adding a new one restarts the streak window after
            // each overtake.
            TimeManager.RemoveTimeBack(ResetCount);
            TimeManager.AddTimeBack(ResetCount, 0, Config.LXOverTakeTime, 1);
            // beOverTake is cleared later through ResetBeOverTake, which skips NPCs that have been
            // deleted in the meantime.
            TimeManager.AddTimeBack(ResetBeOverTake, 0, 2, 1, pNpcId);
        return true;
    }

    private static void ResetCount(object[] pArgs) {
        overTakeCount = 0;
    }

    public static void ResetBeOverTake(object[] pArgs)
    {
        int npcId = (int)pArgs[0];
        NPCObject npc = NPCManager.GetNpcObject(npcId);
        if (npc != null)
        {
            npc.beOverTake = false;
        }
    }
}
