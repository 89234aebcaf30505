/*
 * Parses a title, an intro and a packCarId into public properties. Entering the action only
 * finishes it, so the story passes straight through.
 */
using System.Xml;

/// <summary>
/// 打开礼包
/// </summary>
public class ActGiftBag : ActionBase
{
    public ActGiftBag(int pStoryId, int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId, pIndex, pNode);
        this.title = XMLManager.GetStr(pNode, "title", string.Empty);
        this.intro = XMLManager.GetStr(pNode, "intro", string.Empty);
        this.packCarId = XMLManager.GetInt(pNode, "packCarId", 0);
    }

    public string title
    {
        get;
        private set;
    }

    public string intro
    {
        get;
        private set;
    }

    public int packCarId
    {
        get;
        private set;
    }

    public override void EntryAction()
    {
        base.EntryAction();
        StoryManager.FinishAction(this.storyId, this.actionIndex);
    }
}
