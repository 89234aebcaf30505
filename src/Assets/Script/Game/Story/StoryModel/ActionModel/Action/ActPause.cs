/*
 * Story action that pauses or resumes through GKManager and then completes at once.
 */
using System.Xml;

public class ActPause : ActionBase {
    public ActPause (int pStoryId, int pIndex, XmlNode pNode) {
        Init(pStoryId, pIndex, pNode);
        // Only the value 1 means pause; a missing attribute defaults to 0.
        IsPause = XMLManager.GetInt(pNode, "isPause", 0) == 1;
    }

    #region propertys
    public bool IsPause {
        get;
        private set;
    }
    #endregion

    public override void EntryAction () {
        base.EntryAction();
        GKManager.GKPause(IsPause);
        StoryManager.FinishAction(storyId, actionIndex);
    }
}
