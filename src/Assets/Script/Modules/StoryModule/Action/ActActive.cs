using System.Xml;

/// <summary>
/// 激活另一个行为
/// </summary>
public class ActActive : ActionBase
{
	private int m_ActiveStoryId;
    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="pStoryId">该事件隶属于哪个故事</param>
    /// <param name="pIndex">该事件在故事中的权重</param>
    /// <param name="pNode">该事件的数据描述</param>
    public ActActive(int pStoryId,int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId,pIndex, pNode);
        // The inner text holds the id of the story to queue for activation.
        this.m_ActiveStoryId = CsvDispose.StringToInt(pNode.InnerText, 0);
    }
    /// <summary>
    /// 进入该事件
    /// </summary>
    public override void EntryAction()
    {
		base.EntryAction();
        StoryManager.AddToPrepareActive(m_ActiveStoryId);

        // Completes as soon as the story is queued and does not wait for that story to run.
        StoryManager.FinishAction(storyId, actionIndex);
    }
}
