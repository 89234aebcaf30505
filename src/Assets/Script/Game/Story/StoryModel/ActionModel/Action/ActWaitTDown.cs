/*
 * Story action that completes when its countdown-end notification arrives.
 */
using System.Xml;

public class ActWaitTDown : ActionBase {
    public ActWaitTDown (int pStoryId, int pIndex, XmlNode pNode) {
        Init(pStoryId, pIndex, pNode);
    }

    public override void EndCountDown () {
        StoryManager.FinishAction(storyId, actionIndex);
    }
}
