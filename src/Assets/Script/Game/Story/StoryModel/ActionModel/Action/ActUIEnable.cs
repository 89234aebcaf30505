/*
 * Story action that switches the tutorial UI state and then completes at once.
 */
using System.Xml;

public class ActUIEnable : ActionBase {
    public ActUIEnable (int pStoryId, int pIndex, XmlNode pNode) {
        Init(pStoryId, pIndex, pNode);
        uiEnable = XMLManager.GetInt(pNode, "uiEnable") == 1;
    }
    #region propertys
    public bool uiEnable {
        get;
        private set;
    }
    #endregion
    
    public override void EntryAction () {
        base.EntryAction();
        // The value 1 enables the UI; any other value starts the tutorial for this story through
        // OnBegin.
        if (!uiEnable)
        {
            Tutorial.instance.OnBegin(storyId);
        }
        else 
        {
            Tutorial.instance.EnableUI(true);
        }
        StoryManager.FinishAction(storyId, actionIndex);
    }
}
