/*
 * Shows a speaking character's lines with portraits, a name and an optional skip button. The
 * constructor copies the talk item through Init, then LoadUIObj switches the controller to the
 * dialogue page, loads the long or short dialogue panel, and sets up the name and skip button.
 * Each ShowDialogue call shows the next line and refreshes portraits through the shared ShowPhoto.
 * Auto mode chains itself on a 0.5 s timer, any other end type waits for the next call, and after
 * the last line NextDialogue is scheduled. The skip button ends the story or the current action
 * directly through DialogueManager and StoryManager.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween;

public class Monologue : DialogueBase
{
	private Transform m_ConTrans;
    private Transform m_PhotoTrans;

    private BackGroundStyle m_Style;

    private bool m_Skip;


    public Monologue(TalkItem pTalkItem, BackGroundStyle pStyle, bool pSkip)
	{
		talkItem = pTalkItem;
        m_Style = pStyle;
        m_Skip = pSkip;
        Init();
		ContentNum = 0;
		LoadUIObj();
	}


	public override void LoadUIObj()
	{
        if (TVController.GetPageState() != TVController.PageState.Page_Dialogue)
        {
            TVController.SetPageState(TVController.PageState.Page_Dialogue);
        }

        if (m_Style == BackGroundStyle.Style_Long)
        {

            UIManager.Instance.DoLoadUI("UI/Plot/DialogueUI", true);
        }
        else if (m_Style == BackGroundStyle.Style_Short)
        {
            UIManager.Instance.DoLoadUI("UI/Plot/DialogueUI_Short", true);
        }


        DialogueUI pDialogueUI = UIManager.GetUI<DialogueUI>();
        DialogueObj = pDialogueUI.gameObject;
		m_ConTrans = DialogueObj.transform.GetChild("BackGround");

        //名字
        SetCharacterName(m_ConTrans);

        pDialogueUI.GetButtonTrans();


		// This button is hidden when the cutscene has no skip button, and also when the cutscene's
		// button is active. Only an existing but inactive cutscene button lets m_Skip decide.
		if (CgDispose.SkipBtn == null)
		{
			SetSkipBtnActive(DialogueObj.transform, false);
		}
		else
		{
			if (!CgDispose.SkipBtn.activeSelf)
			{
				SetSkipBtnActive(DialogueObj.transform, m_Skip);
			}
			else
			{
				SetSkipBtnActive(DialogueObj.transform, false);
			}
		}
	}

	
	public override void ShowDialogue(params object[] pArgs)
	{
        if (EndType == EndDialogueType.Auto)
        {
            ShowAutoContent();
        }
        else
        {
            ShowTouchContent();
        }
        
            
	}

	private void ShowAutoContent(params object[] pArgs)
	{

		if (!m_ConTrans)
		{
			return;
		}

		// A missing UILabel returns before ContentNum is raised or a timer is set, so the auto
		// chain stops on that line.
		if (ContentNum < Content.Length)
		{
            ShowPhoto(talkItem.headIds,Direct);

			m_ConTrans.localScale = Vector3.zero;

			UILabel pLabel = m_ConTrans.GetComponentInChildren<UILabel>();
			if (!pLabel)
			{
				return;
			}
            Debug.Log("ContentNum = " + ContentNum);
			SetLabelString(pLabel, Content[ContentNum]);

            // With zoom off, the panel is set straight to full size, replacing the zero scale set
            // above.
            if (talkItem.zoom)
            {
                ScaleZoom(m_ConTrans, Vector3.one, Vector3.zero, m_AnimTime);
            }
            else
            {
                m_ConTrans.localScale = Vector3.one;
            }

			ContentNum++;

			Timer timer = TimerObj.GetComponent<Timer>();
			if (timer)
			{
				// The timer calls this method again every 0.5 s until every line is shown, then
				// the else branch schedules NextDialogue.
				TimerEndHandle th = new TimerEndHandle(ShowAutoContent);
				
				TimerObj.GetComponent<Timer>().StartTimer(0.5f, th);

			}

		}
		else
		{
			Timer timer = TimerObj.GetComponent<Timer>();
			if (timer)
			{
				
				TimerEndHandle th = new TimerEndHandle(DialogueManager.Instance.NextDialogue);
				
				TimerObj.GetComponent<Timer>().StartTimer(0.5f, th, this);

			}
		}
	}

    public void ShowTouchContent()
    {

        if (!m_ConTrans)
        {
            return;
        }

        if (ContentNum < Content.Length)
        {
            ShowPhoto(talkItem.headIds, Direct);

            m_ConTrans.localScale = Vector3.zero;

            UILabel pLabel = m_ConTrans.GetComponentInChildren<UILabel>();
            if (!pLabel)
            {
                return;
            }

            SetLabelString(pLabel, Content[ContentNum]);

            if (talkItem.zoom)
            {
                ScaleZoom(m_ConTrans, Vector3.one, Vector3.zero, m_AnimTime);
            }
            else
            {
                m_ConTrans.localScale = Vector3.one;
            }

            ContentNum++;
        }
        else
        {
            Timer timer = TimerObj.GetComponent<Timer>();
            if (timer)
            {
                TimerEndHandle th = new TimerEndHandle(DialogueManager.Instance.NextDialogue);
                // A zero delay makes the timer call NextDialogue at once, inside this call.
                TimerObj.GetComponent<Timer>().StartTimer(0, th, this);
            }
        }
    }

    public override void ShowPhoto(int[] pHeadIds, int[] pDirect)
    {
        base.ShowPhoto(pHeadIds, pDirect);


    }


    private void SetCharacterName(Transform pTrans)
    {
        Transform pNameTrans = pTrans.GetChild("Name");
        if (pNameTrans)
        {
            UILabel pLabel = pNameTrans.GetComponent<UILabel>();
            if (pLabel)
            {
                pLabel.text = LanguageManager.Instance.GetText(talkItem.characterName);
            }
        }
    }

	/// <summary>
	/// The click handler is attached when the button is shown or when m_OverType is 1, so in that
	/// mode a hidden button still gets it. The UIAnchor is enabled whether or not the button is
	/// shown.
	/// </summary>
	private void SetSkipBtnActive(Transform pTrans, bool pSkip) {
		Transform pSkipTrans = pTrans.GetChild("SkipButton");
		if(pSkipTrans) {
			pSkipTrans.gameObject.SetActive(pSkip);
			if(pSkip||DialogueManager.Instance.m_OverType==1) {
				SetSkipButton(pSkipTrans);
			}
			pSkipTrans.GetComponent<UIAnchor>().enabled=true;
		}
	}

	private void SetSkipButton(Transform pTrans) {
		UIButton pButton=pTrans.GetComponent<UIButton>();
		if(pButton) {
			EventDelegate.Add(pButton.onClick,()=>SkipBtnOnClick());
		}
	}

	/// <summary>
	/// The current dialogue is destroyed, removed from the list and the talk index reset before the
	/// story is told anything. An m_OverType of 1 also closes any open question and ends the whole
	/// story, 0 finishes only the current action, and other values do neither.
	/// </summary>
	private void SkipBtnOnClick() {
		Debug.Log("SkipBtnOnClick");
		DialogueManager.Instance.SetPhotoActiveFalse();
		DialogueManager.Instance.CurDialogueList[0].EndDialogue();
		DialogueManager.Instance.CurDialogueList.Remove(DialogueManager.Instance.CurDialogueList[0]);
		DialogueManager.Instance.m_TalkIndex=0;

		if(DialogueManager.Instance.m_OverType==1) {
			if(DialogueManager.Instance.CurAsk!=null) {
				DialogueManager.Instance.CurAsk.EndAsk();
			}
			StoryManager.OverStory(DialogueManager.Instance.CurStoryId);
		} else if(DialogueManager.Instance.m_OverType==0) {
			StoryManager.FinishAction(DialogueManager.Instance.CurStoryId,DialogueManager.Instance.CurActionId,0);
		}
		CgCameraShake.StopShake();
		FadeManager.HideFadeObj();
	}
}
