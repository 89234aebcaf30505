/*
 * Sets whether the game UI blocks quitting, then finishes. isLock is true only for the value 1, so
 * 0 or a missing value unblocks.
 */
using System.Xml;
using JsonFx.Json;

/// <summary>
/// 禁止退出
/// </summary>
public class ActLockExit : ActionBase
{
    /// <summary>
    /// 是否锁定
    /// </summary>
    bool isLock;

    public ActLockExit(int pStoryId, int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId, pIndex, pNode);
        this.isLock = XMLManager.GetInt(pNode,"isLock",0)==1;
    }

    public override void EntryAction()
    {
        //禁止玩家退出游戏
        UIGame game = UIManager.GetUI<UIGame>();
        game.BanQuit(this.isLock);

        FinishAction();
    }
}
