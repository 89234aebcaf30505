/*
 * Deletes the CG object with the configured cgObjId and finishes at once, letting the story move
 * on immediately.
 */
using System.Xml;

public class ActDeleteCG : ActionBase
{
    public ActDeleteCG(int pStoryId, int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId, pIndex, pNode);
        this.cgObjId = XMLManager.GetStr(pNode, "cgObjId", string.Empty);
    }

    /// <summary>
    /// CG物体ID
    /// </summary>
    public string cgObjId
    {
        get;
        private set;
    }

    /// <summary>
    /// 进入事件
    /// </summary>
    public override void EntryAction()
    {
        base.EntryAction();
        CGManager.DeleCGObject(cgObjId);
        StoryManager.FinishAction(this.storyId, this.actionIndex);
    }
}
