/*
 * Shakes the main camera using the configured down, top, angle, loop and per-step time values, and
 * finishes only after the shake ends.
 */
using System.Xml;

public class ActCamerShake : ActionBase
{
    private float m_Down;

    private float m_Top;

    private float m_Angles;

    private int m_Loop;

    private float m_EachTime;

    public ActCamerShake(int pStoryId, int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId, pIndex, pNode);
        this.m_Down = XMLManager.GetFloat(pNode, "down", 0);
        this.m_Top = XMLManager.GetFloat(pNode, "top", 0);
        this.m_Angles = XMLManager.GetFloat(pNode, "Angles", 0);
        this.m_Loop = XMLManager.GetInt(pNode, "loop", 0);
        this.m_EachTime = XMLManager.GetFloat(pNode, "eachTime", 0);
    }

    public override void EntryAction()
    {
        base.EntryAction();
        // Finish is the completion callback, so FinishAction runs only when CgCameraShake calls
        // back. The story stays on this action until then.
        CgCameraShake.StartShake(UnityEngine.Camera.main.transform, m_Down, m_Top, m_Angles, m_Loop, m_EachTime, Finish);
    }

    private void Finish(params object[] pArgs)
    {
        this.FinishAction();
    }
}
