/*
 * Popup window announcing an unlocked girl. OnLoad translates the message fragments and marks it
 * as a window; OnShow reads the girl's name and head image by GirlId, so GirlId must be set before
 * showing, and starts an arrow click animation that OnHide stops. Any tap, by touch or TV button,
 * pops the window out.
 */
using UnityEngine;

public class UIGirlMgr : UIBase {
    public int GirlId;
    public UILabel NameLabel;
    public UITexture HeadTexture;

    public Transform Arrow;

    private UIClick m_UIClick; 

    /// <summary>
    /// These start as language lookup keys; OnLoad replaces them with the translated text.
    /// </summary>
    private string girlStr = "女郎";
    private string hindgirlStr = "已解锁您可在女郎界面招募";

	void Start () {
	
	}

    public override void OnLoad()
    {
        base.OnLoad();
        girlStr = LanguageManager.Instance.GetText(girlStr);
        hindgirlStr = LanguageManager.Instance.GetText(hindgirlStr);
        isWindow = true;
    }

    public override void OnShow()
    {
        base.OnShow();
        string name = CsvTable<Girl>.GetRow(GirlId).Name;
        if (!string.IsNullOrEmpty(name))
        {
            NameLabel.text = LanguageManager.Instance.GetText(girlStr) + LanguageManager.Instance.GetText(name) + LanguageManager.Instance.GetText(hindgirlStr);
        }

        string head = CsvTable<UnlockGirl>.GetRow(GirlId).Head;
        // The head image loads from Resources under UnlockGirl/ using the Head name in the
        // UnlockGirl row.
        HeadTexture.mainTexture =Resources.Load("UnlockGirl/" + head) as Texture2D;
        m_UIClick=new UIClick(Arrow);
        m_UIClick.Play();
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        TVController.AddOneButton(transform, SimpleTap, -1);
    }

    public override void OnHide()
    {
        base.OnHide();

        if(m_UIClick!=null)
        {
            m_UIClick.KillTweener();
        }
    }

    #region 事件

    private void OnEnable()
    {
        // Subscribing on enable and unsubscribing on both disable and destroy keeps the tap
        // handler attached only while the window is active.
        EasyTouch.On_SimpleTap += On_SimpleTap;
    }

    private void OnDisable()
    {
        UnsubscribeEvent();
    }
    private void OnDestroy()
    {
        UnsubscribeEvent();
    }

    private void UnsubscribeEvent()
    {
        EasyTouch.On_SimpleTap -= On_SimpleTap;
    }

    public void On_SimpleTap(Gesture gesture)
    {
        WindowPop.instance.PopOut();
    }

    void SimpleTap()
    {
        WindowPop.instance.PopOut();
    }

    #endregion
}
