/*
 * Shows narration text one line at a time, either in the aside panel or, for the short style, in a
 * car intro panel reused with an added AsideUI component. The constructor copies the talk item's
 * data through Init, then LoadUIObj builds the panel and registers its tap target. Each later
 * ShowDialogue call reveals the next entry of Content with a zoom. Auto mode chains itself through
 * a 0.5 s timer, while touch mode waits for AsideUI to forward a tap. Once every line is shown,
 * the timer hands control to DialogueManager.NextDialogue with this instance as its argument.
 */
using UnityEngine;
using Holoville.HOTween;

public class Aside : DialogueBase
{
	private Transform m_Trans;
	private int ContentNum;

    private BackGroundStyle m_Style;

    private Transform m_ArrrowTrans;
    private UIClick m_UIClick;

    private UILabel m_Label;


    /// <summary>
    /// talkItem must be set before Init, because Init reads every dialogue field from it and
    /// creates the timer object.
    /// </summary>
    public Aside(TalkItem pTalkItem, BackGroundStyle pStyle)
	{
		talkItem = pTalkItem;
        m_Style = pStyle;
        Init();
	    ContentNum = 0;
		LoadUIObj();

	}

	
	public override void LoadUIObj()
	{
        // The long style has two indicator modes: a finger effect inside the panel with the TV
        // finger hidden, or an arrow driven by UIClick with the TV finger shown.
        if (m_Style == BackGroundStyle.Style_Long)
        {
            UIManager.Instance.DoLoadUI("UI/Plot/Aside", true);
            DialogueObj = UIManager.GetUI<AsideUI>().gameObject;
            m_Trans = DialogueObj.transform.GetChild("Content");
            m_Label = m_Trans.GetComponent<UILabel>();
            if (!m_Label)
            {
                m_Label = m_Trans.gameObject.AddComponent<UILabel>();
            }

            if (talkItem.finger)
            {
                Transform finger = DialogueObj.transform.GetChild("FxFinger");
                if (finger)
                {
                    finger.gameObject.SetActive(true);
                }

                TVController.SetFingerActive(false);
            }
            else
            {


                m_ArrrowTrans = DialogueObj.transform.GetChild("Arrow");
                if (m_ArrrowTrans)
                {
                    m_ArrrowTrans.gameObject.SetActive(true);
                }
                // Only this branch creates m_UIClick. In finger mode and in the short style it
                // stays null, so every arrow call in ShowAuto and ShowTouch is skipped.
                m_UIClick = new UIClick(m_ArrrowTrans);

                TVController.SetFingerActive(true);
            }

            TVController.SetPageState(TVController.PageState.Page_Aside);
            UIManager.GetUI<AsideUI>().GetButtonTrans();

        }
        else
        {
            Debug.Log("LoadUIObj-->short");

            UIManager.Instance.DoLoadUI("UI/Car/UICarIntro", true);
            DialogueObj = UIManager.GetUI<UICarIntro>().gameObject;
            m_Trans = DialogueObj.transform.GetChild("Value");
            m_Label = m_Trans.GetComponent<UILabel>();
            if (!m_Label)
            {
                m_Label = m_Trans.gameObject.AddComponent<UILabel>();
            }
            // The car intro component is turned off and an AsideUI is added, so taps on this
            // reused panel advance the aside instead.
            DialogueObj.GetComponent<UICarIntro>().enabled = false;

            AsideUI pAsideUI= DialogueObj.AddComponent<AsideUI>();
            TVController.SetPageState(TVController.PageState.Page_Aside);
            pAsideUI.GetButtonTrans();
        }
	}


    public override void ShowDialogue(params object[] pArgs)
	{
        if (EndType == EndDialogueType.Auto)
        {
            ShowAuto();
        }
        else if (EndType == EndDialogueType.Touch)
        {
            ShowTouch();
        }
	}

    private void ShowAuto()
	{
		if (!m_Trans)
		{
			return;
		}

		// Example with three lines: calls one to three show Content[0] to Content[2] and raise
		// ContentNum to 3, and the fourth call takes the else branch and schedules NextDialogue.
		if (ContentNum < Content.Length)
		{
			m_Trans.localScale = Vector3.zero;

			SetLabelString(m_Label, Content[ContentNum]);

			ScaleZoom(m_Trans, Vector3.one, Vector3.zero);

            if (!talkItem.finger && m_UIClick != null)
            {
                m_UIClick.SetUIVec(m_Label);
                m_UIClick.Play();
            }



			ContentNum++;


			Timer timer = TimerObj.GetComponent<Timer>();
			if (timer)
			{
				TimerEndHandle th = new TimerEndHandle(ShowDialogue);
				// The timer schedules ShowDialogue itself, so auto mode keeps advancing every 0.5
				// s until the lines run out.
				TimerObj.GetComponent<Timer>().StartTimer(0.5f, th);
			}

		}
		else
		{
            if (!talkItem.finger && m_UIClick != null)
            {
                m_UIClick.KillTweener();
            }
			Timer timer = TimerObj.GetComponent<Timer>();
			if (timer)
			{

				TimerEndHandle th = new TimerEndHandle(DialogueManager.Instance.NextDialogue);
				TimerObj.GetComponent<Timer>().StartTimer(0.5f, th, this);
			}
		}
	}

	private void ShowTouch()
	{
		if (!m_Trans)
		{
			return;
		}

		// Touch mode advances only when AsideUI forwards a tap, and after the last line one more
		// tap is needed to leave.
		if (ContentNum < Content.Length)
		{
			m_Trans.localScale = Vector3.zero;

			SetLabelString(m_Label, Content[ContentNum]);

			ScaleZoom(m_Trans, Vector3.one, Vector3.zero);


            if (!talkItem.finger && m_UIClick != null)
            {
                m_UIClick.SetUIVec(m_Label);
                m_UIClick.Play();
            }


			ContentNum++;
		}
		else
		{
			
			if (!talkItem.finger && m_UIClick != null)
			{
				m_UIClick.KillTweener();
			}
			Timer timer = TimerObj.GetComponent<Timer>();
			if (timer)
			{
				TimerEndHandle th = new TimerEndHandle(DialogueManager.Instance.NextDialogue);
				// With a zero delay the timer's countdown loop is skipped, so NextDialogue runs at
				// once inside the same tap.
				TimerObj.GetComponent<Timer>().StartTimer(0, th, this);
			}

		}
	}
}
