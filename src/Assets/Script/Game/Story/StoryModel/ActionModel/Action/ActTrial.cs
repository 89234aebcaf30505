/*
 * Story action that reads a trial's title, intro, car id, prop id and prop count from its node,
 * with empty or 0 defaults, and exposes them as read-only properties.
 */
using System.Xml;

public class ActTrial : ActionBase {
    public ActTrial (int pStoryId, int pIndex, XmlNode pNode) {
        Init(pStoryId, pIndex, pNode);
        title = XMLManager.GetStr(pNode, "title", string.Empty);
        intro = XMLManager.GetStr(pNode, "intro", string.Empty);
        carID = XMLManager.GetInt(pNode, "carID", 0);
        propID = XMLManager.GetInt(pNode, "propID", 0);
        propCount = XMLManager.GetInt(pNode, "propCount", 0);
    }

    #region propertys
    public string title {
        get;
        private set;
    }
    public string intro {
        get;
        private set;
    }
    public int carID {
        get;
        private set;
    }
    public int propID {
        get;
        private set;
    }
    public int propCount {
        get;
        private set;
    }
    #endregion
    public override void EntryAction () {
        base.EntryAction();
        // Entering completes the action at once; nothing here acts on the parsed values.
        StoryManager.FinishAction(storyId, actionIndex);
    }
}
