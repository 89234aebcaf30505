/*
 * Story dialogue action. Each "talk" child node becomes a TalkItem, and on entry the whole list
 * goes to DialogueManager together with the background style, the overlook flag and overType.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class TalkItem {
    public TalkItem (XmlNode pNode) {
        headIds = CsvDispose.StringToInts(XMLManager.GetNodeText(pNode, "headId"), ';');
        // The message key is translated first, then split on ';' into separate lines.
        msg = LanguageManager.Instance.GetText(XMLManager.GetNodeText(pNode, "msg")).Split(';');
        headPoint = (PhotoPos)CsvDispose.StringToInt(XMLManager.GetNodeText(pNode, "headPoint"));
        // clear and zoom are true when their text is "0"; vibrate and finger are true when it is
        // "1".
        clear = XMLManager.GetNodeText(pNode, "clear").Equals("0");
        vibrate = XMLManager.GetNodeText(pNode, "vibrate").Equals("1");
        endType = (EndDialogueType)CsvDispose.StringToInt(XMLManager.GetNodeText(pNode, "endType"));
        talkType = (Dialogue)CsvDispose.StringToInt(XMLManager.GetNodeText(pNode, "talkType"));
        characterName = XMLManager.GetNodeText(pNode, "name");
        direct = CsvDispose.StringToInts(XMLManager.GetNodeText(pNode, "direct"), ';');
        finger = XMLManager.GetNodeText(pNode, "finger").Equals("1");
        zoom = XMLManager.GetNodeText(pNode, "zoom").Equals("0");
    }

    public int[] headIds;
    public string[] msg;
    public PhotoPos headPoint;
    public bool clear;
    public bool vibrate;
    public EndDialogueType endType;
    public Dialogue talkType;
    public string characterName;
    public int[] direct;
    public bool finger;
    public bool zoom;
}


public class ActTalk : ActionBase {
    public ActTalk (int pStoryId, int pIndex, XmlNode pNode) {
        Init(pStoryId, pIndex, pNode);

        m_Style = (BackGroundStyle)CsvDispose.StringToInt (XMLManager.GetNodeText (pNode, "style"));
        m_Overlook = XMLManager.GetNodeText(pNode, "overlook") == "1";
        overType = XMLManager.GetInt (pNode, "overType");
        m_TalkItemList = new List<TalkItem>();

        // Items keep the document order of the talk nodes.
        XmlNodeList vItemList = pNode.SelectNodes("talk");
        foreach (XmlNode item in vItemList) {
            TalkItem talkItem = new TalkItem(item);
            m_TalkItemList.Add(talkItem);
        }
    }

    private bool m_Overlook;
    private List<TalkItem> m_TalkItemList;
    private BackGroundStyle m_Style;
    public int overType;

    public override void EntryAction () {
        base.EntryAction();

        // This action doesn't complete itself here; DialogueManager receives the story id and
        // action index instead.
        DialogueManager.Instance.StartDialogue(storyId, actionIndex, m_TalkItemList, m_Style, m_Overlook, overType);
    }
}
