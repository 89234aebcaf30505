/*
 * Story action that passes uiName to ResultControl.JumpToUIWhileTutorial on entry, then completes
 * at once.
 */
using System.Xml;
using UnityEngine;

public class ActWillOpenUI : ActionBase {
    
    public ActWillOpenUI(int pStoryId, int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId, pIndex, pNode);

        uiName = XMLManager.GetStr(pNode, "uiName", string.Empty);
    }

    public string uiName;

    public override void EntryAction()
    {
        base.EntryAction();

        ResultControl.instance.JumpToUIWhileTutorial(uiName);
        StoryManager.FinishAction(this.storyId, this.actionIndex);
    }
}
