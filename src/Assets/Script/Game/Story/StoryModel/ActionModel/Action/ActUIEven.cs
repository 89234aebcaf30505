/*
 * Story action that collects the text of each eventUI child node. On entry it gives the list to
 * Tutorial.SetEnableBtns and completes at once.
 */
using System.Collections.Generic;
using System.Xml;

public class ActUIEven : ActionBase {
    public ActUIEven (int pStoryId, int pIndex, XmlNode pNode) {
        Init(pStoryId, pIndex, pNode);
        uiEventList = new List<string>();
        // A null node leaves the list empty instead of failing.
        if (pNode == null) {
            return;
        }
        XmlNodeList vList = pNode.SelectNodes("eventUI");
        foreach (XmlNode item in vList) {
            uiEventList.Add(item.InnerText);
        }
    }
    public List<string> uiEventList;

    public override void EntryAction () {
        base.EntryAction();
        Tutorial.instance.SetEnableBtns(uiEventList);
        StoryManager.FinishAction(storyId, actionIndex);
    }
}
