/*
 * Builds story actions from their XML configuration. CreateAction reads the node's type attribute
 * and picks the matching ActionBase subclass. It passes that subclass the story id, the action's
 * index in the story and the same node, and each subclass constructor parses its own fields from
 * the node. The new action is returned to the caller and not kept here.
 */
using System.Xml;

/// <summary>
/// 事件产生器
/// </summary>
public class ActionManager : ManagerBase
{
    /// <summary>
    /// A single shared instance, created when the class loads; CreateAction is static and does not
    /// use it.
    /// </summary>
    public static ActionManager Instance = new ActionManager();
    /// <summary>
    /// 创建行为
    /// </summary>
    /// <param name="pStoryId">该事件属于哪个故事</param>
    /// <param name="pIndex">在该故事中是哪一个事件</param>
    /// <param name="pNode">行为的配置数据</param>
    /// <returns></returns>
    public static ActionBase CreateAction(int pStoryId,int pIndex,XmlNode pNode)
    {
        // ActionBase.Init parses this same attribute again inside every constructor. If a node has
        // no type attribute, the indexer gives null and reading .Value throws before any case is
        // chosen. Text that does not parse falls back to 0, which is then cast to ActionType.
        ActionType type = (ActionType)CsvDispose.StringToInt(pNode.Attributes["type"].Value, 0);

        switch (type)
        {
            case ActionType.Talk:
                return new ActTalk(pStoryId,pIndex,pNode);
            case ActionType.Ask:
                return new ActAsk(pStoryId,pIndex,pNode);
            case ActionType.Active:
                return new ActActive(pStoryId,pIndex, pNode);
            case ActionType.UI:
                return new ActUI(pStoryId,pIndex, pNode);
            case ActionType.UIHide:
                return new ActUIHide(pStoryId, pIndex, pNode);
            case ActionType.UIEven:
                return new ActUIEven(pStoryId,pIndex, pNode);
            case ActionType.NearNpc:
                return new ActNearNpc(pStoryId,pIndex, pNode);
            case ActionType.OverTake:
                return new ActOverTake(pStoryId,pIndex, pNode);
            case ActionType.Pause:
                return new ActPause(pStoryId,pIndex, pNode);
			case ActionType.UIEnable:
                return new ActUIEnable(pStoryId,pIndex, pNode);
            case ActionType.WOpenUI:
                return new ActWillOpenUI(pStoryId, pIndex, pNode);
            case ActionType.WaitTDown:
                return new ActWaitTDown(pStoryId, pIndex, pNode);
            case ActionType.Trial:
                return new ActTrial(pStoryId,pIndex, pNode);
            case ActionType.GiftBag:
                return new ActGiftBag(pStoryId,pIndex, pNode);
            case ActionType.FailGK:
                return new ActFailGK(pStoryId,pIndex, pNode);
            case ActionType.GameCamera:
                return new ActGameCamera(pStoryId,pIndex, pNode);
            case ActionType.CgCamera:
                return new ActCgCamera(pStoryId, pIndex, pNode);
            case ActionType.CgMove:
                return new ActCgMove(pStoryId, pIndex, pNode);
            case ActionType.Audio:
                return new ActAudio(pStoryId, pIndex, pNode);
            case ActionType.Fx:
                return new ActFx(pStoryId, pIndex, pNode);
            case ActionType.DeleteCg:
                return new ActDeleteCG(pStoryId, pIndex, pNode);
            case ActionType.Gradual:
                return new ActGradual(pStoryId, pIndex, pNode);
            case ActionType.PlayAni:
                return new ActPlayAni(pStoryId, pIndex, pNode);
            case ActionType.BackScene:
                return new ActBackScene(pStoryId, pIndex, pNode);
            case ActionType.CamerShake:
                return new ActCamerShake(pStoryId, pIndex, pNode);
            case ActionType.OverStory:
                return new ActOverStory(pStoryId, pIndex, pNode);
            case ActionType.RemainTime:
                return new ActRemainTime(pStoryId, pIndex, pNode);
            case ActionType.CreateProp:
                return new ActCreateProp(pStoryId, pIndex, pNode);
            case ActionType.LockExit:
                return new ActLockExit(pStoryId, pIndex, pNode);
            // Any ActionType value without a case above returns null, so callers must check the
            // result before calling into it.
            default:
                return null;
        }
    }

}
