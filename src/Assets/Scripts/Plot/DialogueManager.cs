/*
 * Runs the plot system's dialogue sequence and two-choice ask through one shared instance. Init
 * must run first: it fills HeadDict with left and right entries and then builds a portrait holder
 * for each, so later methods can index both keys. StartDialogue shows the talk item at m_TalkIndex
 * and saves its arguments. NextDialogue ends the shown dialogue, moves the index on and calls
 * StartDialogue again, until the list runs out and StoryManager is told the action is finished.
 * Transit sets which portraits are visible and how each animates, and StartAsk stores the current
 * ask for the choice buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueManager : ManagerBase 
{
    public static DialogueManager Instance = new DialogueManager();

    /// <summary>
    /// Dialogues that have been shown and not yet ended. Tap handlers advance the one at index 0,
    /// and NextDialogue removes each dialogue as it ends.
    /// </summary>
    public List<DialogueBase> CurDialogueList = new List<DialogueBase>();
    public Dictionary<PhotoPos, HeadInfo> HeadDict; 
    List<TalkItem> m_CurTalkItemList = new List<TalkItem>();
    public DialogueOptions CurAsk;//选择对话
    public int CurStoryId = 0;
    public int CurActionId = 0;
    /// <summary>
    /// Position in m_CurTalkItemList of the item being shown. It goes back to 0 when the list is
    /// used up or the dialogue is cleared.
    /// </summary>
    public int m_TalkIndex = 0;
    /// <summary>
    /// Only stored here and handed back to StartDialogue on every step.
    /// </summary>
    public int m_OverType;
    BackGroundStyle m_Style;
    bool m_Skip = false;
    public override void Init()
    {
        m_TalkIndex = 0;
        m_CurTalkItemList = new List<TalkItem>();
        HeadDict = new Dictionary<PhotoPos, HeadInfo>();
        CurStoryId = 0;
        CurActionId = 0;
        m_Skip = false;
        m_Style = BackGroundStyle.Style_Long;

        // HeadDict entries must exist before InitHeadUI, which writes HeadTrans into them. The two
        // positions mirror each other about x = 0.
        HeadInfo left_head = new HeadInfo(null, new Vector3(235, -320, -500), HeadAct.Null,0);
        HeadInfo right_head = new HeadInfo(null, new Vector3(-235, -320, -500), HeadAct.Null,0);
        HeadDict.Add(PhotoPos.Left, left_head);
        HeadDict.Add(PhotoPos.Right, right_head);

        InitHeadUI(PhotoPos.Left);
        InitHeadUI(PhotoPos.Right);

        SetPhotoActiveFalse();
    }
    /// <summary>
    /// 启动对话
    /// </summary>
    /// <param name="pStoryId"></param>
    /// <param name="pActionId"></param>
    /// <param name="pTalkItemList"></param>
    /// <param name="pStyle"></param>
    /// <param name="pSkip"></param>
    /// <param name="pOverType">关卡对话类型--有胜利或者失败--0胜利--1失败</param>
    public void StartDialogue(int pStoryId, int pActionId, List<TalkItem> pTalkItemList, BackGroundStyle pStyle, bool pSkip, int pOverType)
    {
        // NextDialogue reaches this point after the last item. With 3 items, index 3 is not below
        // Count, so the else branch ends the action.
        if (m_TalkIndex < pTalkItemList.Count)
        {
            // Angel talk items hide both portraits instead of running Transit.
            if (pTalkItemList[m_TalkIndex].talkType != Dialogue.Ohter_AngelTalk)
                Transit(pTalkItemList[m_TalkIndex]);//初始化对话框
            else
                SetPhotoActiveFalse();
            DialogueBase dialogue = DialogueBase.CreateDialogue(pTalkItemList[m_TalkIndex], pStyle, pSkip);
            dialogue.ShowDialogue();

            // Saved so NextDialogue can call this method again with the same list, style and skip
            // flag.
            CurStoryId = pStoryId;
            CurActionId = pActionId;
            m_CurTalkItemList = pTalkItemList;
            m_Style = pStyle; 
            m_Skip = pSkip;
            m_OverType = pOverType;
            CurDialogueList.Add(dialogue);
        }
        else
        {
            // The index is reset so the next sequence starts at item 0, and the finish result
            // passed to StoryManager is 0.
            m_TalkIndex = 0;
            StoryManager.FinishAction(pStoryId, pActionId,0);
            SetPhotoActiveFalse();
        }
    }
    /// <summary>
    /// Expects the finished DialogueBase as pArgs[0]. It is ended and dropped from CurDialogueList
    /// before the index advances.
    /// </summary>
    public void NextDialogue(params object[] pArgs)
    {
        ((DialogueBase)pArgs[0]).EndDialogue();
        CurDialogueList.Remove((DialogueBase)pArgs[0]);
        m_TalkIndex++;
        StartDialogue(CurStoryId, CurActionId, m_CurTalkItemList, m_Style, m_Skip, m_OverType);
    }

    public void InitHeadUI(PhotoPos pType)
    {
        // Loads the Head prefab under the NGUI camera. With runOnlyOnce off, the anchor keeps the
        // prefab pinned to the side chosen below.
        GameObject head = Object.Instantiate(Resources.Load("UI/Plot/Head")) as GameObject;
        head.transform.parent = GameObject.Find("UI Root/Camera").transform;
        head.transform.localScale = Vector3.one;
        UIAnchor ui_ach = head.AddComponent<UIAnchor>();
        ui_ach.runOnlyOnce = false;
        ui_ach.uiCamera = UICamera.currentCamera;

        if (pType == PhotoPos.Left)
        {
            // Only the left holder gets its own panel, at depth 4.
            UIPanel title_panel = head.AddComponent<UIPanel>();
            title_panel.depth = 4;

            ui_ach.side = UIAnchor.Side.Left;
            // An empty child object becomes HeadTrans, the object that Transit,
            // SetPhotoActiveFalse and ReleasePhoto show, hide or destroy.
            GameObject head_left = new GameObject();
            head_left.transform.parent = head.transform;
            HeadDict[PhotoPos.Left].HeadTrans = head_left.transform;

        }
        else
        {
            ui_ach.side = UIAnchor.Side.Right;
            GameObject head_right = new GameObject();
            head_right.transform.parent = head.transform;
            HeadDict[PhotoPos.Right].HeadTrans = head_right.transform;
        }
    }
    /// <summary>
    /// 选择对话
    /// </summary>
    /// <param name="pHeadIds"></param>
    /// <param name="pHeadPos"></param>
    /// <param name="pAskItemList"></param>
    /// <param name="pStyle"></param>
    public void StartAsk(int pStoryId, int pActId, int[] pHeadIds, PhotoPos pHeadPos, List<AskItem> pAskItemList, BackGroundStyle pStyle, int[] pDirect)
    {
        SetPhotoActiveFalse();
        // Portraits are hidden first. AskUI reads the stored ids and CurAsk when a choice is
        // clicked.
        DialogueOptions SwitchAsk = new DialogueOptions(pHeadIds, pHeadPos, pAskItemList, pStyle, pDirect);
        CurStoryId = pStoryId;
        CurActionId = pActId;
        CurAsk = SwitchAsk;
    }

	public void Transit(TalkItem pNext)
	{
        if (pNext.clear) //clear表示上一个动画直接完成
        {
            // Both portraits are hidden first and only the speakers are shown again with Scale.
            // One head id shows just headPoint, and two ids show both.
            SetPhotoActiveFalse();
            switch (pNext.headIds.Length)
            {
                case 0:
                    break;
                case 1:
                    HeadDict[pNext.headPoint].HeadTrans.gameObject.SetActive(true);
                    HeadDict[pNext.headPoint].HeadAction = HeadAct.Scale;
                    break;
                case 2:
                    HeadDict[PhotoPos.Left].HeadTrans.gameObject.SetActive(true);
                    HeadDict[PhotoPos.Left].HeadAction = HeadAct.Scale;
                    HeadDict[PhotoPos.Right].HeadTrans.gameObject.SetActive(true);
                    HeadDict[PhotoPos.Right].HeadAction = HeadAct.Scale;
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Both portraits stay visible. With one head id the speaker gets Scale and the other
            // side gets Color: a Left headPoint gives Left Scale and Right Color.
            HeadDict[PhotoPos.Left].HeadTrans.gameObject.SetActive(true);
            HeadDict[PhotoPos.Right].HeadTrans.gameObject.SetActive(true);
            switch (pNext.headIds.Length)
            {
                case 0:
                    break;
                case 1:
                    HeadDict[pNext.headPoint].HeadAction = HeadAct.Scale;
                    if (pNext.headPoint == PhotoPos.Left)
                    {
                        HeadDict[PhotoPos.Right].HeadAction = HeadAct.Color;
                    }
                    else
                    {
                        HeadDict[PhotoPos.Left].HeadAction = HeadAct.Color;
                    }
                    break;
                case 2:
                    HeadDict[PhotoPos.Left].HeadTrans.gameObject.SetActive(true);
                    HeadDict[PhotoPos.Left].HeadAction = HeadAct.Scale;
                    HeadDict[PhotoPos.Right].HeadTrans.gameObject.SetActive(true);
                    HeadDict[PhotoPos.Right].HeadAction = HeadAct.Scale;
                    break;
                default:
                    break;
            }
        }
	}
    
    public void ReleasePhoto()
    {
        // Destroys only the holder objects. Unity's destroyed-object check then makes the if tests
        // here and in SetPhotoActiveFalse skip them.
        Transform Left_Photo = HeadDict[PhotoPos.Left].HeadTrans;
        Transform Right_Photo = HeadDict[PhotoPos.Right].HeadTrans;
        if (Left_Photo)
        {
            Object.Destroy(HeadDict[PhotoPos.Left].HeadTrans.gameObject);
        }
        if (Right_Photo)
        {
            Object.Destroy(HeadDict[PhotoPos.Right].HeadTrans.gameObject);
        }

    }
    public void SetPhotoActiveFalse()
    {
        // The HeadTrans checks skip holders that were never created or were destroyed. HeadDict
        // itself must already be filled by Init.
        Transform Left_Photo = HeadDict[PhotoPos.Left].HeadTrans;
        Transform Right_Photo = HeadDict[PhotoPos.Right].HeadTrans;
        if (Left_Photo)
        {
            HeadDict[PhotoPos.Left].HeadTrans.gameObject.SetActive(false);
        }
        if (Right_Photo)
        {
            HeadDict[PhotoPos.Right].HeadTrans.gameObject.SetActive(false);
        }

    }


    /// <summary>
    /// 清除对话
    /// </summary>
    public void EndCurrentDialogue()
    {
        SetPhotoActiveFalse();
        // Only the first dialogue in the list is ended and removed. The talk index resets only
        // when a dialogue was present.
        if (Instance.CurDialogueList.Count > 0)
        {
            Instance.CurDialogueList[0].EndDialogue();//销毁对话框
            Instance.CurDialogueList.Remove(Instance.CurDialogueList[0]);

            Instance.m_TalkIndex = 0;
        }

    }

}
