/*
 * Shows a random line from m_Talk in a speech bubble, every three seconds after StartTalk or when
 * the head is clicked. Init must run first to find the bubble, the label's parent, and hook the
 * click. The click flag blocks new lines until Hide, one second later, closes the bubble and
 * clears it.
 */
using UnityEngine;

public class GirlTalk : MonoBehaviour {
    public string[] m_Talk;

    public UILabel m_Label;
    public GameObject Head;
    private int m_Index;
    private PropBirth m_Timer;
    private GameObject m_Back;
    private int m_State;

    private bool click=true;

    public void Init()
    {
        m_Index = 0;
        m_Back = m_Label.transform.parent.gameObject;
        SetBackActive(false);
        UIEventListener.Get(Head).onClick += Talk;
    }
    public void StartTalk(float pStartTime=0)
    {
        InvokeRepeating("Talk",pStartTime, 3);
    }

    private void Talk()
    {
        Talk(null);
    }

    private void Talk(GameObject obj)
    {
        if (click)
        {
            click = false;
            // With int bounds Random.Range excludes the maximum, so i runs 0 to Length - 1; an
            // empty m_Talk makes the index below throw.
            int i = Random.Range(0, m_Talk.Length);
            SetBackActive(true);
            m_Label.text = LanguageManager.Instance.GetText(m_Talk[i]);
            Invoke("Hide", 1f);
        }
    }


    private void DoTalk()
    {

        if (m_Index < m_Talk.Length)
        {
            m_Label.text = LanguageManager.Instance.GetText(m_Talk[m_Index]);
            m_Index++;
        }
        else
        {
            m_Index = 0;
        }
    }

    void Hide()
    {
        click = true;
        m_Back.SetActive(false);
    }

    void SetBackActive(bool pArg)
    {
        m_Back.SetActive(pArg);
    }

    public void StopTalk()
    {
        m_State = 1;
        CancelInvoke("Talk");
    }

}
