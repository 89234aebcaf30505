/*
 * Plays or stops one audio id on entry and finishes at once, so the story moves on without waiting
 * for the sound.
 */
using System.Xml;

public class ActAudio : ActionBase
{
    public ActAudio(int pStoryId, int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId, pIndex, pNode);
        // play is true when the value is missing, because the default is 1. Any value other than 1
        // stops the audio instead.
        this.play = XMLManager.GetInt(pNode,"play",1)==1;
        this.audioId = XMLManager.GetInt(pNode, "audioId", 0);
    }

    /// <summary>
    /// 播放或者停止背景音乐
    /// </summary>
    public bool play
    {
        get;
        private set;
    }

    public int audioId
    {
        get;
        private set;
    }

    public override void EntryAction()
    {
        base.EntryAction();
        if (play)
        {            
            AudioManager.Instance.PlayAudio(audioId);
        }
        else
        {
            AudioManager.Instance.StopAudio(audioId);
        }
        FinishAction();
    }
}
