/*
 * Serves as the shared base for plot dialogue steps. It holds data copied from a TalkItem, owns
 * one UI object and one timer object, and supplies tween helpers and portrait handling.
 * CreateDialogue picks the subclass from the talk type; subclasses set talkItem, call Init, then
 * load their UI, and DialogueManager drives them through ShowDialogue until they schedule
 * NextDialogue. EndDialogue destroys both owned objects. Portrait state lives in
 * DialogueManager.HeadDict and is changed in place by ShowPhoto, so each dialogue starts from the
 * heads left by the one before.
 */
using UnityEngine;
using Holoville.HOTween;

public class DialogueBase
{
    public GameObject DialogueObj;
    public GameObject TimerObj;


    public TalkItem talkItem { get; set; }
    public string[] Content { get; set; }
    public int[] PhotoId { get; set; }
    public PhotoPos HeadPoint { get; set; }
    public bool isVibrate { get; set; }
    public EndDialogueType EndType { get; set; }

    public int[] Direct { get; set; }

    /// <summary>
    /// Index of the next Content line to show. Subclasses start it at 0 and raise it after each
    /// line, and ShowPhoto plays its entry animation only while it is still 0.
    /// </summary>
    public int ContentNum;
    /// <summary>
    /// Duration in seconds used for portrait zooms and colour fades.
    /// </summary>
    public const float m_AnimTime = 0.2f;

    /// <summary>
    /// Only the Aside and Monologue talk types are built here. Any other type is logged and yields
    /// null, which the caller must handle.
    /// </summary>
    public static DialogueBase CreateDialogue(TalkItem pTalkItem, BackGroundStyle pStyle, bool pSkip)
    {
        Dialogue pDialogueType = pTalkItem.talkType;

        switch (pDialogueType)
        {
            case Dialogue.Aside:
                return new Aside(pTalkItem, pStyle);
            case Dialogue.Monologue:
                return new Monologue(pTalkItem, pStyle, pSkip);
            default:
                Debug.Log("No Define this Type:" + pDialogueType);
                return null;
        }

    }

    /// <summary>
    /// Requires talkItem to be set first. Copies its fields into the properties and creates a fresh
    /// timer object that this dialogue owns until EndDialogue.
    /// </summary>
    public void Init()
    {
        Content = talkItem.msg;
        PhotoId = talkItem.headIds;
        HeadPoint = talkItem.headPoint;
        isVibrate = talkItem.vibrate;
        EndType = talkItem.endType;
        Direct = talkItem.direct;
        TimerObj = TimerManager.CreateTimer();
        
    }

	
    public virtual void LoadUIObj()
    {
    }

	
    public virtual void ShowDialogue(params object[] pArgs)
    {
    }

    /// <summary>
    /// Destroying TimerObj also stops any coroutine on its Timer, so a pending ShowDialogue or
    /// NextDialogue callback does not fire afterwards.
    /// </summary>
    public void EndDialogue()
    {
        GameObject.Destroy(DialogueObj);
        GameObject.Destroy(TimerObj);
    }


    public void SetLabelString(UILabel pLabel, string pText)
    {
        pLabel.text = pText;
    }

    /// <summary>
    /// Snaps pTrans to pMinScale, then tweens it to pMaxScale. For example, ScaleZoom(t,
    /// Vector3.one, Vector3.zero) grows a panel from nothing to full size in 0.1 s.
    /// </summary>
    public void ScaleZoom(Transform pTrans, Vector3 pMaxScale, Vector3 pMinScale, float pAnimTime = 0.1f)
    {
        pTrans.localScale = pMinScale;

        HOTween.To(pTrans, pAnimTime, new TweenParms().Prop("localScale", pMaxScale).AutoKill(true).Ease(EaseType.EaseInSine));
    }

    /// <summary>
    /// Does nothing when pTrans has no UISprite; otherwise it sets the start colour first so the
    /// fade always begins from it.
    /// </summary>
    public void ColorChange(Transform pTrans, Color pStartColor, Color pEndColor, float pAnimTime = 0.1f)
    {
        UISprite pSprite = pTrans.GetComponent<UISprite>();
        if (!pSprite)
        {
            return;
        }

        pSprite.color = pStartColor;

        HOTween.To(pSprite, pAnimTime, new TweenParms().Prop("color", pEndColor).AutoKill(true).Ease(EaseType.EaseInSine));
    }

	public void VertexColorChange(Uni2DSprite pSprite, Color pStartColor, Color pEndColor, float pAnimTime = 0.1f)
	{
		pSprite.VertexColor = pStartColor;
		HOTween.To(pSprite, pAnimTime, new TweenParms().Prop("VertexColor", pEndColor).AutoKill(true).Ease(EaseType.EaseInSine));
    }


    /// <summary>
    /// Moves from pStartVec to pEndVec with two loops, then VirateBack takes over to return to the
    /// start.
    /// </summary>
    public void Vibrate(Transform pTrans, Vector3 pStartVec, Vector3 pEndVec, float pAnimTime = 0.1f)
    {
        pTrans.localPosition = pStartVec;

        HOTween.To(pTrans, pAnimTime, new TweenParms()
            .Prop("localPosition", pEndVec)
            .AutoKill(true)
            .Ease(EaseType.EaseInSine)
            .Loops(2)
            .OnComplete(VirateBack, pTrans, pEndVec, pStartVec, pAnimTime));
    }

    /// <summary>
    /// The parameter order follows the OnComplete call in Vibrate: 0 is the transform, 1 the end
    /// position, 2 the start position and 3 the duration.
    /// </summary>
    public void VirateBack(TweenEvent pData)
    {
        ((Transform)pData.parms[0]).localPosition = (Vector3)pData.parms[1];

        // Tweens from the end position back to the start, again with two loops.
        HOTween.To((Transform)pData.parms[0], (float)pData.parms[3], new TweenParms()
            .Prop("localPosition", (Vector3)pData.parms[2])
            .AutoKill(true)
            .Ease(EaseType.EaseInSine)
            .Loops(2));
    }



    /// <summary>
    /// Only the head count is taken from pHeadIds; the ids themselves come from PhotoId, so both
    /// must describe the same heads. A count above two falls to default and changes nothing.
    /// </summary>
    public virtual void ShowPhoto(int[] pHeadIds, int[] pDirect)
    {
        int pHeadsCount = pHeadIds.Length;


        switch (pHeadsCount)
        {
                //①没有头像
            case 0:

                break;

                //②只有一个头像
            case 1:

                //每个头像都有以下处理
                //1.当前头像ID是否跟字典里的一样
                //		一样→不变
                //		不一样→字典[pHeadtype]里的头像ID改为这个ID、实例化
                //
                foreach (var pHeadType in DialogueManager.Instance.HeadDict)
                {
                    //头像激活
                    if (pHeadType.Value.HeadTrans.gameObject.activeSelf)
                    {
                        //当前头像对应的显示方式
                        if (pHeadType.Key == HeadPoint)
                        {
                            //UI头像ID
                            if (pHeadType.Value.HeadId == PhotoId[0])
                            {
                                // Only active heads are visited. This entry is the speaker and
                                // already shows the wanted id, so it is only brightened to full
                                // white: heads tagged JQR fade their child sprite, and others go
                                // through NaviGirl.
                                if (pHeadType.Value.HeadTrans.tag.Equals("JQR"))
                                {
                                    UISprite pSprite = pHeadType.Value.HeadTrans.GetComponentInChildren<UISprite>();
                                    ColorChange(pSprite.transform, pSprite.color, new Color(1f, 1f, 1f), m_AnimTime);
                                }
                                else
                                {

                                    NaviGirl pNaviGirl = pHeadType.Value.HeadTrans.GetComponent<NaviGirl>();
                                    pNaviGirl.Load();
                                    pNaviGirl.Fade(new Color(1f, 1f, 1f));
                                }
                            }
                            else
                            {
                                // A different id replaces the head. The id is recorded, the prefab
                                // path is looked up in the Head table, and the new instance takes
                                // the old head's parent before the old one is destroyed. HeadInfo
                                // is a class, so these assignments update the entry stored in
                                // HeadDict.
                                pHeadType.Value.HeadId = PhotoId[0];
                                string pPath = CsvTable<Head>.GetRow(PhotoId[0]).Path;
                                GameObject pPhoto = Object.Instantiate(Resources.Load(pPath)) as GameObject;
                                pPhoto.transform.parent = pHeadType.Value.HeadTrans.parent;
                                if (pHeadType.Value.HeadTrans)
                                {
                                    GameObject.Destroy(pHeadType.Value.HeadTrans.gameObject);
                                    pHeadType.Value.HeadTrans = null;
                                }
                                pHeadType.Value.HeadTrans = pPhoto.transform;
                                pHeadType.Value.HeadTrans.localPosition = pHeadType.Value.HeadPoint;
                                // Heads in this case are scaled to 270, and a direction of 1
                                // negates x to mirror the portrait.
                                pHeadType.Value.HeadTrans.localScale = new Vector3(270, 270, 270);
                                if (pDirect[0]==1)
                                {
                                    pHeadType.Value.HeadTrans.localScale = new Vector3(-270, 270, 270);
                                }

                                // The zoom and optional shake play only for the first line, so
                                // later lines of the same talk item swap the head without
                                // animation.
                                if (ContentNum == 0)
                                {
                                    //动画处理
                                    ScaleZoom(pHeadType.Value.HeadTrans, pHeadType.Value.HeadTrans.localScale, Vector3.zero, m_AnimTime);
                                    if (isVibrate)
                                    {
                                        // Example: with HeadPoint (100, 0, 0), the shake moves
                                        // between (100, 0, 0) and (120, 10, 0).
                                        Vector3 pEndVec = new Vector3(pHeadType.Value.HeadPoint.x + 20, pHeadType.Value.HeadPoint.y + 10, pHeadType.Value.HeadPoint.z);
                                        Vibrate(pHeadType.Value.HeadTrans, pHeadType.Value.HeadPoint, pEndVec);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Every other active head is dimmed to 0.4 grey so the speaker stands
                            // out.
                            if (pHeadType.Value.HeadTrans.tag.Equals("JQR"))
                            {
                                UISprite pSprite = pHeadType.Value.HeadTrans.GetComponentInChildren<UISprite>();
                                ColorChange(pSprite.transform, pSprite.color, new Color(0.4f, 0.4f, 0.4f), m_AnimTime);
                            }
                            else
                            {
                                if (pHeadType.Value.HeadTrans)
                                {
                                    NaviGirl pNaviGirl = pHeadType.Value.HeadTrans.GetComponent<NaviGirl>();
                                    if (pNaviGirl)
                                    {
                                        pNaviGirl.Load();
                                        pNaviGirl.Fade(new Color(0.4f, 0.4f, 0.4f));
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            // Both slots are rebuilt here. PhotoId[0] goes to the left slot at scale 270 and
            // PhotoId[1] to the right slot at 320; both are mirrored when pDirect[0] is 1, and
            // both zoom in.
            case 2:
                //实例化
                string pLeftPath = CsvTable<Head>.GetRow(PhotoId[0]).Path;
                GameObject pLeftGo = Object.Instantiate(Resources.Load(pLeftPath)) as GameObject;
                // The parent is read from the old head before it is destroyed, so the replacement
                // sits in the same hierarchy.
                pLeftGo.transform.parent = DialogueManager.Instance.HeadDict[PhotoPos.Left].HeadTrans.parent;
                if (DialogueManager.Instance.HeadDict[PhotoPos.Left].HeadTrans)
                {
                    GameObject.Destroy(DialogueManager.Instance.HeadDict[PhotoPos.Left].HeadTrans.gameObject);
                    DialogueManager.Instance.HeadDict[PhotoPos.Left].HeadTrans = null;
                }
                DialogueManager.Instance.HeadDict[PhotoPos.Left].HeadTrans = pLeftGo.transform;
                DialogueManager.Instance.HeadDict[PhotoPos.Left].HeadTrans.localPosition = DialogueManager.Instance.HeadDict[PhotoPos.Left].HeadPoint;
                DialogueManager.Instance.HeadDict[PhotoPos.Left].HeadTrans.localScale = new Vector3(270, 270, 270);
                if (pDirect[0] == 1)
                {
                    DialogueManager.Instance.HeadDict[PhotoPos.Left].HeadTrans.localScale = new Vector3(-270, 270, 270);
                }

                ScaleZoom(DialogueManager.Instance.HeadDict[PhotoPos.Left].HeadTrans, DialogueManager.Instance.HeadDict[PhotoPos.Left].HeadTrans.localScale, Vector3.zero, m_AnimTime);

                string pRightPath = CsvTable<Head>.GetRow(PhotoId[1]).Path;
                GameObject pRightGo = Object.Instantiate(Resources.Load(pRightPath)) as GameObject;
                pRightGo.transform.parent = DialogueManager.Instance.HeadDict[PhotoPos.Right].HeadTrans.parent;
                if (DialogueManager.Instance.HeadDict[PhotoPos.Right].HeadTrans)
                {
                    GameObject.Destroy(DialogueManager.Instance.HeadDict[PhotoPos.Right].HeadTrans.gameObject);
                    DialogueManager.Instance.HeadDict[PhotoPos.Right].HeadTrans = null;
                }
                DialogueManager.Instance.HeadDict[PhotoPos.Right].HeadTrans = pRightGo.transform;
                DialogueManager.Instance.HeadDict[PhotoPos.Right].HeadTrans.localPosition = DialogueManager.Instance.HeadDict[PhotoPos.Right].HeadPoint;
                DialogueManager.Instance.HeadDict[PhotoPos.Right].HeadTrans.localScale = new Vector3(320, 320, 320);
                if (pDirect[0] == 1)
                {
                    DialogueManager.Instance.HeadDict[PhotoPos.Right].HeadTrans.localScale = new Vector3(-320, 320, 320);
                }

                ScaleZoom(DialogueManager.Instance.HeadDict[PhotoPos.Right].HeadTrans, DialogueManager.Instance.HeadDict[PhotoPos.Right].HeadTrans.localScale, Vector3.zero, m_AnimTime);

                break;
            default:
                break;
        }


    }
}
