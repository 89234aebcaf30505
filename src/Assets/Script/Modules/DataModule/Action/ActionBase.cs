using System.Xml;

/// <summary>
/// 事件基础类
/// </summary>
public class ActionBase
{
    public int actionIndex;

    public int storyId;

    public bool notReturn;

    /// <summary>
    /// 事件类型
    /// </summary>
    public ActionType actionType;

    /// <summary>
    /// 暂停时间
    /// </summary>
    public float stopTime;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="pStoryId">该事件隶属哪个故事</param>
    /// <param name="pActionIndex">该事件在故事中权重</param>
    /// <param name="pNode">事件配置描述</param>
    public void Init(int pStoryId, int pActionIndex, XmlNode pNode)
    {
        this.storyId = pStoryId;
        this.actionIndex = pActionIndex;
        // Falls back to 0 when the node gives no stopTime, so the action does not pause.
        this.stopTime = XMLManager.GetFloat(pNode, "stopTime", 0);
        this.notReturn = CsvDispose.StringToBool(XMLManager.GetNodeText(pNode, "notReturn", string.Empty));

        // With a null node, actionType keeps its default value. A node without a type attribute
        // makes Attributes["type"] null and throws here.
        if (pNode != null)
            this.actionType = (ActionType)CsvDispose.StringToInt(pNode.Attributes["type"].Value, 0);
    }

    /// <summary>
    /// 告诉管理类事件结束
    /// </summary>
    public void FinishAction()
    {
        // Reports by story id and index, so Init must have set both before this is called.
        StoryManager.FinishAction(this.storyId, this.actionIndex);
    }

    #region 执行接口

    /// <summary>
    /// 执行进入该事件
    /// </summary>
    public virtual void EntryAction() { }

    /// <summary>
    /// 尝试完成，某些事件只要触发就会完成，比如NPC说一句话，不需要玩家响应，
    /// 某些则要玩家响应才能继续往下走，或者这个事件需要玩家按正确的顺序点击
    /// </summary>
    /// <param name="pValue"></param>
    /// <returns></returns>
    public virtual bool TryFinish(int pValue)
    {
        // By default any input completes the action. Subclasses that need a particular player
        // response override this.
        return true;
    }

    /// <summary>
    /// 玩家靠近NPC,第一个参数是NPCID
    /// </summary>
    /// <param name="pNpcId">NPCID</param>
    public virtual void NearNpc(int pNpcId) { }

    /// <summary>
    /// 事件倒计时结束，用于玩家忘记选择时
    /// </summary>
    public virtual void EndCountDown() { }

    /// <summary>
    /// 玩家游戏失败时
    /// </summary>
    public virtual void FailGK() { }

    /// <summary>
    /// 玩家游戏胜利时
    /// </summary>
    public virtual void OverGK() { }

    /// <summary>
    /// 紧接着事件之后的下一个事件执行时，告诉上一个事件现在结束了
    /// </summary>
    public virtual void DoFinish() { }

    /// <summary>
    /// 剩余多长时间结束？不可在EntryAction中调用它，因为一开始还没创建
    /// </summary>
    public virtual void RemainTime(float pTime) { }
    #endregion
}
