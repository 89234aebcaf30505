/*
 * Story action that completes when a reported remaining time equals its configured value.
 */
using System.Xml;

public class ActRemainTime : ActionBase {
    public ActRemainTime (int pStoryId, int pIndex, XmlNode pNode) {
        Init(pStoryId, pIndex, pNode);
        remainTime = XMLManager.GetFloat(pNode, "remainTime");
    }

    private float remainTime;

    /// <summary>
    /// Any other time is ignored; the comparison is exact.
    /// </summary>
    public override void RemainTime(float pTime) {
        if (remainTime != pTime) {
            return;
        }
        FinishAction();
    }
}
