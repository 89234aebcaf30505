/*
 * Story action that shows a tutorial UI prompt at one of two buttons, chosen by the player's
 * horizontal value when the action is entered.
 */
using System.Xml;

public class ActOverTake : ActionBase {
    public ActOverTake (int pStoryId, int pIndex, XmlNode pNode) {
        Init(pStoryId, pIndex, pNode);
        m_OTNode = pNode;
        leftBtn = XMLManager.GetStr(pNode, "leftBtn", string.Empty);
        rightBtn = XMLManager.GetStr(pNode, "rightBtn", string.Empty);
        msg = XMLManager.GetStr(pNode, "msg", string.Empty);
    }

    
    private XmlNode m_OTNode;


    #region propertys
    public string leftBtn { get; private set; }
    public string rightBtn { get; private set; }
    public string msg { get; private set; }

    #endregion

    public override void EntryAction () {
        base.EntryAction();

        float vLen = PlayerManager.GetPlayer().GetHorLen();
        // A positive value picks rightBtn; zero or negative picks leftBtn. The ActUI shares this
        // story id and index and reads its other settings from the same node.
        string vPath = vLen > 0 ? rightBtn : leftBtn;
        ActUI act = new ActUI(storyId, actionIndex, m_OTNode, vPath, msg);
        act.EntryAction();
    }
}
