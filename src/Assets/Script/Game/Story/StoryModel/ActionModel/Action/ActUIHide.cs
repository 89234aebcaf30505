/*
 * Story action that collects the text of each hideUI child node. On entry Tutorial hides those
 * widgets and the action completes at once.
 */
using System.Collections.Generic;
using System.Xml;

public class ActUIHide : ActionBase {
    public ActUIHide (int pStoryId, int pIndex, XmlNode pNode) {
        Init(pStoryId, pIndex, pNode);
        hideUIList = new List<string>();
        // With a null node the list stays empty, so nothing is hidden.
        if (pNode == null) {
            return;
        }
        XmlNodeList vList = pNode.SelectNodes("hideUI");
        foreach (XmlNode item in vList) {
            hideUIList.Add(item.InnerText);
        }
    }

    public List<string> hideUIList {
        get;
        private set;
    }

    public override void EntryAction () {
        base.EntryAction();
        Tutorial.instance.HideWidgets(hideUIList);
        StoryManager.FinishAction(storyId, actionIndex);
    }
}
