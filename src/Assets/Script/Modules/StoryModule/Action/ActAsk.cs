/*
 * Models a choice dialogue. The constructor turns each ask child of the node into an AskItem, and
 * EntryAction hands those items, with the portrait and background settings, to DialogueManager.
 * TryFinish records the chosen index, and DoFinish, run when the next action starts, activates the
 * story linked to that choice. Entering this action does not finish it.
 */
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// 一个询问项，相当于Talk的一句话
/// </summary>
public class AskItem
{
    public int askId;

    public string msg;

    public int nextStoryId;

    public AskItem(int pAskId,XmlNode pNode)
    {
        this.askId = pAskId;
        this.msg = XMLManager.GetNodeText(pNode, "msg", string.Empty);
        this.nextStoryId = CsvDispose.StringToInt(XMLManager.GetNodeText(pNode, "nextStoryId", string.Empty), 0);
    }
}
/// <summary>
/// 询问事件
/// </summary>
public class ActAsk : ActionBase
{

    private int[] m_HeadIds;

    private PhotoPos m_HeadPoint;

    private List<AskItem> m_AskItemList;

    /// <summary>
    /// 等待用户操作的序号，如果选这一句话的话
    /// </summary>
    private int m_ItemIndex = -1;

    /// <summary>
    /// 背景类型
    /// </summary>
    private BackGroundStyle m_Style;

    /// <summary>
    /// 背景方向
    /// </summary>
    private int[] m_Direct;
    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="pStoryId">该事件隶属于哪个故事</param>
    /// <param name="pIndex">该事件在故事中的权重</param>
    /// <param name="pNode">该事件的数据描述</param>
    public ActAsk(int pStoryId,int pIndex, XmlNode pNode)
    {
        base.Init(pStoryId, pIndex, pNode);
        this.m_AskItemList = new List<AskItem>();

        this.m_HeadIds = CsvDispose.StringToInts(XMLManager.GetNodeText(pNode, "headId", string.Empty), ';');
        this.m_HeadPoint = (PhotoPos)CsvDispose.StringToInt(XMLManager.GetNodeText(pNode, "headPoint", string.Empty), 0);
        this.m_Style = (BackGroundStyle)CsvDispose.StringToInt(XMLManager.GetNodeText(pNode, "style", string.Empty), 0);
        this.m_Direct = CsvDispose.StringToInts(XMLManager.GetNodeText(pNode, "direct", string.Empty), ';');
        XmlNodeList nodeList = pNode.SelectNodes("ask");
        // index starts at -1 and is increased before use, so the first ask child gets askId 0 and
        // the second gets 1. This matches the list position that TryFinish indexes.
        int index = -1;
        foreach (XmlNode item in nodeList)
        {
            index++;
            AskItem askItem = new AskItem(index,item);
            this.m_AskItemList.Add(askItem);
        }
    }
    /// <summary>
    /// 进入该事件
    /// </summary>
    public override void EntryAction()
    {
        base.EntryAction();

        DialogueManager.Instance.StartAsk(this.storyId,this.actionIndex,m_HeadIds,m_HeadPoint,m_AskItemList,this.m_Style,this.m_Direct);
    }
    /// <summary>
    /// 询问时选了那个选项就在这“激活”它
    /// </summary>
    /// <param name="pValue"></param>
    /// <returns></returns>
    public override bool TryFinish(int pValue)
    {
        // Out-of-range values are ignored but still return true. With three asks, 1 is kept, while
        // 3 or -1 leaves the earlier choice in place.
        if (pValue >= 0 && pValue < this.m_AskItemList.Count)
            this.m_ItemIndex = pValue;

        return true;
    }

    public override void DoFinish()
    {
        if (this.m_ItemIndex <= -1)
            return;

        AskItem askItem = this.m_AskItemList[m_ItemIndex];
        // A nextStoryId of 0 means the choice leads to no story; 0 is also the fallback when the
        // value is missing or does not parse.
        if (askItem.nextStoryId > 0)
            StoryManager.ActiveStory(askItem.nextStoryId);
        // Resetting to -1 stops a second DoFinish call from activating the same story again.
        this.m_ItemIndex = -1;
    }
}
