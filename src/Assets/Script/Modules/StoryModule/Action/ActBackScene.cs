/*
 * Shows the fade overlay at the configured alpha, or hides it when alpha is zero or less (the
 * default), then finishes at once.
 */
using System.Xml;
using JsonFx.Json;

public class ActBackScene : ActionBase
{
    private float m_Alpha;

    public ActBackScene(int pStoryId, int pIndex, XmlNode pNode)
    {
        base.Init(pStoryId, pIndex,pNode);
        this.m_Alpha = XMLManager.GetFloat(pNode,"alpha",0);
    }

    public override void EntryAction()
    {
        base.EntryAction();

        if (m_Alpha <= 0)
            FadeManager.HideFadeObj();
        else
            FadeManager.ShowFadeObj(m_Alpha);
        FinishAction();
    }
}
