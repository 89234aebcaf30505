/*
 * Locks input on entry and waits until an NPC reaches the player. NearNpc then marks that NPC as
 * having overtaken, pauses the level, finishes the action and only then unlocks input.
 */
using System.Xml;

/// <summary>
/// 靠近NPC
/// </summary>
public class ActNearNpc : ActionBase
{
    public ActNearNpc(int pStoryId, int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId, pIndex, pNode);
    }
    public override void EntryAction()
    {
        base.EntryAction();
        Test.lockInput = true;
    }
    /// <summary>
    /// 被某个NPC追上，第一个参数是NPCID
    /// </summary>
    /// <param name="pNpcId"></param>
    public override void NearNpc(int pNpcId)
    {
        NPCObject npc = NPCManager.GetNpcObject(pNpcId);
        npc.beOverTake = true;
        GKManager.GKPause(true, false);
        StoryManager.FinishAction(this.storyId, this.actionIndex);
        Test.lockInput = false;
    }
}
