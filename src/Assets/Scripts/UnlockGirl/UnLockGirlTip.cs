/*
 * Builds the unlocked girl's head and speech bubble under a level transform. The constructor reads
 * the girl's UnlockGirl row, then the order matters: SetTalks fetches the lines and head name,
 * AddHeadInLev instantiates the prefab and finds its label and Head child, and SetTalk hands these
 * to the label's GirlTalk and calls its Init. m_StartTime is read but talking is not started here.
 */
using UnityEngine;

public class UnLockGirlTip
{
    private Transform m_LevTransform;
    private string[] m_Talks;
    private string m_HeadName;
    private int m_GirlId;
    private UILabel m_UnlockGirlLabel;
    private GirlTalk m_GirlTalk;
    private float m_StartTime;
    private GameObject m_Head;

    public UnLockGirlTip(int pGirlId,Transform plevTransform)
    {
        m_GirlId = pGirlId;
        m_StartTime = CsvTable<UnlockGirl>.GetRow(m_GirlId).StartTime;
        m_LevTransform = plevTransform;
        SetTalks();
        AddHeadInLev();
        SetTalk();
    }

    //对话
    void SetTalk()
    {
        // Needs FindLabel to have found the label first; GirlTalk is configured only if that
        // object carries one.
        GirlTalk talk = m_UnlockGirlLabel.GetComponent<GirlTalk>();
        if (talk)
        {
            talk.m_Talk = m_Talks;
            talk.m_Label = m_UnlockGirlLabel;
            talk.Head = m_Head;
            talk.Init();
        }
    }

    //把头像加到比赛场景中
    void AddHeadInLev()
    {
        GameObject head = Object.Instantiate(Resources.Load("UnlockGirl/UnlockGirl")) as GameObject;

        // Zeroing local position and using unit scale after parenting puts the head at the level
        // transform's origin.
        head.transform.parent = m_LevTransform;
        head.transform.localPosition = Vector3.zero;
        head.transform.localScale = Vector3.one;
        FindLabel(head.transform);
        Sethead(head.transform);
    }

    void SetTalks()
    {
        m_Talks = CsvTable<UnlockGirl>.GetRow(m_GirlId).Talk;
        m_HeadName = CsvTable<UnlockGirl>.GetRow(m_GirlId).Head;
    }

    void Sethead(Transform pTrans)
    {
        Transform trans = pTrans.FindChild("Head");
        if (trans)
        {
            m_Head = trans.gameObject;
            UITexture tex = trans.GetComponent<UITexture>();
            if (tex)
            {
                tex.mainTexture = Resources.Load("UnlockGirl/" + m_HeadName) as Texture2D;
            }
        }
    }

    void FindLabel(Transform pTrans)
    {
        Transform trans = pTrans.FindChild("Back/Label");
        if (trans)
        {
            m_UnlockGirlLabel = trans.GetComponent<UILabel>();
        }
    }


}
