/*
 * Waits for the player to fail the level. Entering does nothing, and only the FailGK hook finishes
 * the action, so the story holds here until then.
 */
using System.Xml;

/// <summary>
/// 玩家失败GK结束
/// </summary>
public class ActFailGK : ActionBase
{
    public ActFailGK(int pStoryId, int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId, pIndex, pNode);
    }
    public override void EntryAction()
    {
        base.EntryAction();
    }

    public override void FailGK()
    {
        StoryManager.FinishAction(this.storyId, this.actionIndex);
    }
}
