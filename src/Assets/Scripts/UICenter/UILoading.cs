/*
 * Loading screen that shows a random hint line from the LoadingHint text resource and an animated
 * dot suffix on its message label. RefreshLoading advances the dots on each call and returns
 * whether loading is still active; that flag turns false on hide. Showing starts loading at once,
 * or after 0.8 s of logo when isFirst is set. The EnterScene event hides the screen, first
 * starting race setup when the level is a race.
 */
using UnityEngine;

class UILoading : UIBase
{
    const string file = "LoadingHint";
	
	public UILabel hintLabel;
	string[] lines;
	int index;
	string[] frames;
	
	public GameObject Load;
	public GameObject Logo;
    public UILabel uiMsg;

    public override void OnLoad()
    {
        base.OnLoad();
        EventManager.RegisterEvent(EventKey.EnterScene, EnterGame);
        TextAsset asset = Resources.Load<TextAsset>(file);
        // Splits only on '\n', and each resulting line is one hint candidate.
        lines = asset.text.Split('\n');
        SetRandHint();
        m_TitleMsg = uiMsg.text;
    }

    string m_TitleMsg;
    string m_WaitMsg;
    int    m_WaitCount;
    public bool RefreshLoading(object[] pArgs = null)
    {
        m_WaitCount++;
        // Cycles the dot count through 1, 2, 3, 0; from 3 it wraps to 0 and the label shows the
        // bare title.
        m_WaitCount %= 4;
        m_WaitMsg = string.Empty;
        for (int i = 0; i < m_WaitCount; i++)
        {
            m_WaitMsg += ".";
        }
        uiMsg.text = m_TitleMsg + m_WaitMsg;
        return isLoading;
    }

    bool isLoading = true;
    bool isFirst = false;
    public override void OnShow()
    {
        base.OnShow();
        if (isFirst)
        {
            isFirst = false;
            Load.SetActive(false);
            Logo.SetActive(true);
            // Invoke looks the method up by name, so renaming StartLoading would silently drop
            // this delayed call.
            Invoke("StartLoading", 0.8f);
        }
        else
        {
            StartLoading();
        }
    }
    void StartLoading()
    {
        Load.SetActive(true);
        Logo.SetActive(false);
        SetRandHint();
        isLoading = true;
        UILoad.StartRefreshLoading();
    }

    void SetRandHint()
    {
        int lineIndex = UnityEngine.Random.Range(0, lines.Length);
        hintLabel.text = lines[lineIndex];
    }

    public override void OnHide()
    {
        base.OnHide();
        isLoading = false;
    }

    void EnterGame(params object[] pArgs)
    {
        if (UILevelDetail.isRace)
        {
            NPCBirthMgr.SetInNpcBirth(true);
            UIGameControl.instance.Begin();
        }
        Hide();
    }

    void NextUI(string ui, bool isDirect)
    {
        if (isDirect)
        {
            UIChange.DirectShow(ui);
        }
        else
        {
            UIChange.instance.ChangeTo(ui);
        }
    }
}
