/*
 * Shows a two-choice question panel together with the speakers' portraits. The constructor stores
 * the head ids, answer list, style and directions, then immediately loads the panel. Loading fills
 * the choice labels, sets which portraits are visible and defers to the shared portrait logic.
 * Init is not called, so no timer object is created and talkItem is left unset.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogueOptions : DialogueBase
{
	public List<AskItem> AskItemList;

    public GameObject DialogueObj;

    private BackGroundStyle m_Style;

    private int[] m_Direct;

    public DialogueOptions(int[] pHeadId, PhotoPos pHeadPos, List<AskItem> pAskItemList, BackGroundStyle pStyle,int[] pDirect)
	{

		PhotoId = pHeadId;
		HeadPoint = pHeadPos;
        AskItemList = pAskItemList;
        m_Style = pStyle;
        m_Direct = pDirect;
        LoadUIObj();


	}

    private void LoadUIObj()
    {

        // Both styles load the same Ask panel.
        if (m_Style == BackGroundStyle.Style_Long)
        {
            UIManager.Instance.DoLoadUI("UI/Plot/Ask", true);
        }
        else if (m_Style == BackGroundStyle.Style_Short)
        {
            UIManager.Instance.DoLoadUI("UI/Plot/Ask", true);
        }


        DialogueObj = UIManager.GetUI<AskUI>().gameObject;

        ShowDialogue();
	}

	
	private void ShowDialogue()
	{
        if (!DialogueObj)
        {
            return;
        }

        Transform pBgTrans = DialogueObj.transform.GetChild("BackGround");
        if (pBgTrans)
        {
            Transform pAsk_1 = pBgTrans.GetChild("Ask_1");
            Transform pAsk_2 = pBgTrans.GetChild("Ask_2");
            if (pAsk_1)
            {
                UILabel pLabel = pAsk_1.GetComponentInChildren<UILabel>();
                // Each choice label is filled only when at least two answers exist; with fewer
                // answers, both labels keep their prefab text.
                if (pLabel && AskItemList.Count >= 2)
                {
                    pLabel.text = LanguageManager.Instance.GetText(AskItemList[0].msg);
                }
            }

            if (pAsk_2 && AskItemList.Count >= 2)
            {
                UILabel pLabel = pAsk_2.GetComponentInChildren<UILabel>();
                if (pLabel)
                {
                    pLabel.text = LanguageManager.Instance.GetText(AskItemList[1].msg);
                }
            }

            
        }

        ScaleZoom(pBgTrans, Vector3.one, Vector3.zero, m_AnimTime);

        ShowPhoto(PhotoId, m_Direct);
        // The page state is switched to the ask page before the panel's buttons are registered
        // with the controller.
        TVController.SetPageState(TVController.PageState.Page_Ask);
        UIManager.GetUI<AskUI>().GetButtonTrans();



    }

    /// <summary>
    /// Sets which portrait slots are active before the base logic runs, since the base single-head
    /// case only visits active heads: none for zero heads, the HeadPoint side for one, both for
    /// two. With more than two heads it returns without touching anything.
    /// </summary>
    public override void ShowPhoto(int[] pHeadIds, int[] pDirect)
    {
        int pHeadsCount = pHeadIds.Length;
        GameObject pLeftGo = DialogueManager.Instance.HeadDict[PhotoPos.Left].HeadTrans.gameObject;
        if (!pLeftGo)
        {
            return;
        }

        GameObject pRightGo = DialogueManager.Instance.HeadDict[PhotoPos.Right].HeadTrans.gameObject;
        if (!pRightGo)
        {
            return;
        }
        if (pHeadsCount > 2)
        {
            return;
        }

        if (pHeadsCount == 0)
        {
            pLeftGo.SetActive(false);
            pRightGo.SetActive(false);
        }
        else
        {
            pLeftGo.SetActive(true);
            pRightGo.SetActive(true);
            if (pHeadsCount == 1)
            {
                if (HeadPoint == PhotoPos.Left)
                {
                    pRightGo.SetActive(false);
                }
                else
                {
                    pLeftGo.SetActive(false);
                }

            }
        }

        base.ShowPhoto(pHeadIds, pDirect);
    }

    /// <summary>
    /// Destroys only the panel this instance found; portraits are left as they are.
    /// </summary>
    public void EndAsk()
    {
        if (DialogueObj)
        {
            GameObject.Destroy(DialogueObj);
        }
    }


}
