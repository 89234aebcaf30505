/*
 * Turns camera following of the player back on, undoing ActCgCamera, and finishes at once.
 */
using System.Xml;

/// <summary>
/// 开启跟随玩家行为
/// </summary>
public class ActGameCamera : ActionBase
{ 
    public ActGameCamera(int pStoryId, int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId, pIndex, pNode);
    }
    public override void EntryAction()
    {
        base.EntryAction();
        CamerFollow.SetEnable(true);
        StoryManager.FinishAction(this.storyId, this.actionIndex);
    }
}
