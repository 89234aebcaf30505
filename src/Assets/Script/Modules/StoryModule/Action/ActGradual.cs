/*
 * Starts a screen fade by passing itself to FadeManager; its gradualType and gradualTime (default
 * 1) describe the fade. The action does not finish itself. DoFinish ends the fade when the next
 * action starts unless notReturn is set, and OverGK always ends it.
 */
using System.Xml;

public class ActGradual : ActionBase
{
    public ActGradual(int pStoryId, int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId, pIndex, pNode);
        this.gradualType = XMLManager.GetInt(pNode, "gradualType", 0);
        this.gradualTime = XMLManager.GetFloat(pNode, "gradualTime", 1);
    }

    public int gradualType
    {
        get;
        private set;
    }

    public float gradualTime
    {
        get;
        private set;
    }

    public override void EntryAction()
    {
        base.EntryAction();
        FadeManager.StartFade(this);
    }

    public override void DoFinish()
    {
        if (notReturn)
            return;

        FadeManager.EndFade();
    }

    public override void OverGK()
    {
        FadeManager.EndFade();
    }
}
