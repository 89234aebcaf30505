/*
 * Shows or hides the skip button for the story's CG, then finishes at once. With show set to 1, it
 * loads the button the first time and reactivates it for this story afterwards. Otherwise an
 * existing button is hidden, and a missing one is left alone.
 */
using System.Xml;
using JsonFx.Json;

/// <summary>
/// 是否显示跳过动画按钮
/// </summary>
public class ActOverStory : ActionBase
{
    private bool m_Show;

    public ActOverStory(int pStoryId, int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId, pIndex, pNode);
        this.m_Show = XMLManager.GetInt(pNode, "show", 0) == 1;
    }

    public override void EntryAction()
    {
        base.EntryAction();

        if (m_Show)
        {
            if (CgDispose.SkipBtn == null)
            {
                CgDispose.LoadSkipBtn(storyId);
            }
            else
            {
                CgDispose.SetSkipActive(true, storyId);
            }
        }
        else
        {
            if (CgDispose.SkipBtn != null)
            {
                CgDispose.SetSkipActive(false, 0);
            }
        }

        FinishAction();
    }
}
