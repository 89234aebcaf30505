/*
 * Top bar screen that shows diamond, coin and cup totals from Save pack data and opens the Kefu,
 * GongGao and settings popups. OnLoad finds the buttons by child path, wires their clicks and
 * subscribes the coin and diamond refreshes to EventManager, while OnShow refreshes all three
 * totals. The back button only raises the back event and leaves navigation to its subscriber.
 * GetButtonTrans registers with TVController a set of buttons that depends on the page.
 */
using UnityEngine;

public class UITop : UIBase {

    public UILabel diamondLabel;
    public UILabel coinLabel;
    public UILabel cupLabel;
    private GameObject settingMenu;
    private GameObject exchangeMenu;
    private GameObject kefuPopup;
    private UIButton kefuBtn;
    private UIButton gongGaoBtn;
    private UIButton setBtn;
    private UIButton backBtn;
    public GameObject main;
    public GameObject other;

    public event System.Action back;

    public int diamond { 
        set
        {
            SetAndClamp(ref diamondLabel, ref value);
        }
    }
    public int coin
    {
        set
        {
            SetAndClamp(ref coinLabel, ref value);
        }
    }
    public int goldenCup
    {
        set
        {
            SetAndClamp(ref cupLabel, ref value);
        }
    }

    void SetAndClamp(ref UILabel label, ref int value)
    {
        // Clamping with the value itself as the maximum only lifts negatives: -5 becomes 0, while
        // 7 stays 7.
        value = Mathf.Clamp(value, 0, value);
        label.text = value.ToString();
    }

    /// <summary>
    /// The child paths Normal/Btn_Back, Main/Btn_KeFu, Main/Btn_GongGao and Right/Settings must
    /// exist under this object, because each lookup result is used at once.
    /// </summary>
    public override void OnLoad()
    {
        base.OnLoad();
        //资源显示直接绑定
        backBtn = transform.Find("Normal/Btn_Back").GetComponent<UIButton>();
        EventDelegate.Add(backBtn.onClick, Back);
        kefuBtn = transform.Find("Main/Btn_KeFu").GetComponent<UIButton>();
        EventDelegate.Add(kefuBtn.onClick, OpenKefuMenu);
        gongGaoBtn = transform.Find("Main/Btn_GongGao").GetComponent<UIButton>();
        EventDelegate.Add(gongGaoBtn.onClick, OpenGonggaoMenu);
        setBtn = transform.Find("Right/Settings").GetComponent<UIButton>();
        EventDelegate.Add(setBtn.onClick, OpenSettingsMenu);

        // Cups are not subscribed here, so they are refreshed only by OnShow.
        EventManager.RegisterEvent(EventKey.RefleshCoin, RefleshCoins, false);
        EventManager.RegisterEvent(EventKey.RefleshDiamond, RefleshDiamonds, false);
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();

        Transform[] ts;
        TVController.click[] cs;
        // The main page gets Kefu, GongGao and settings, in that order. Any other page gets back
        // and settings, and each Transform is paired with the click at the same index.
        if (TVController.GetPageState() == TVController.PageState.Page_Main)
        {
            ts = new Transform[3];
            cs = new TVController.click[3];

            ts[0] = kefuBtn.transform;
            ts[1] = gongGaoBtn.transform;
            ts[2] = setBtn.transform;

            cs[0] = OpenKefuMenu;
            cs[1] = OpenGonggaoMenu;
            cs[2] = OpenSettingsMenu;
        }
        else
        {
            ts = new Transform[2];
            cs = new TVController.click[2];

            ts[0] = backBtn.transform;
            ts[1] = setBtn.transform;

            cs[0] = Back;
            cs[1] = OpenSettingsMenu;
        }

        TVController.AddTVbutton(ts, cs, true);
    }

    /// <summary>
    /// Ignored while the bar is inactive. With no subscriber nothing happens, because the event is
    /// checked for null.
    /// </summary>
    public void Back()
    {
        if (!gameObject.activeInHierarchy)
            return;
        if (back != null)
            back();
    }

    /// <summary>
    /// Sets the Right/Cup/Max label directly, apart from the goldenCup value shown in cupLabel.
    /// </summary>
    public void SetTotalCups(int value)
    {
        var label = UIGlobal.GetChildWidget<UILabel>(transform, "Right/Cup/Max");
        label.text = value.ToString();
    }

    public override void OnShow()
    {
        base.OnShow();
        RefleshCups();
        RefleshCoins(null);
        RefleshDiamonds(null);
    }

    public void RefleshDiamonds(object[] pArgs)
    {
        diamond = Save.GetPackData().DiamondCount;
    }

    public void RefleshCoins(object[] pArgs)
    {
        coin = Save.GetPackData().CoinCount;
    }

    public void RefleshCups()
    {
        goldenCup = Save.GetPackData().cups;
    }

    void OpenKefuMenu()
    {
        if (!gameObject.activeInHierarchy)
            return;
        // The popup GameObject is fetched from UIManager on first use and reused afterwards.
        if (kefuPopup == null)
        {
            kefuPopup = UIManager.GetUI<UIKeFuPopup>().gameObject;
        }
        WindowPop.instance.PopIn( kefuPopup);
    }

    void OpenGonggaoMenu()
    {
        if (!gameObject.activeInHierarchy)
            return;
        BulletinLoader.Instance.DirectPop();
    }

    public void OpenSettingsMenu()
    {
        if (!gameObject.activeInHierarchy)
            return;
        if (settingMenu == null)
        {
            settingMenu = UIManager.GetUI<UISettings>().gameObject;
        }
        WindowPop.instance.PopIn(settingMenu);
    }

    public void OpenExchange()
    {
        if (!gameObject.activeInHierarchy)
            return;
        if (exchangeMenu == null)
        {
            exchangeMenu = UIManager.GetUI<UIExchange>().gameObject;
        }
        WindowPop.instance.PopIn(exchangeMenu);
    }

    /// <summary>
    /// 进入主页
    /// </summary>
    public void EnterMain(bool value)
    {
        // Switches between the main and other child groups. Entering main also sets the TV page
        // state to Page_Main when it is not already set.
        if (value)
        {
            main.SetActive(true);
            other.SetActive(false);
            if (TVController.GetPageState() != TVController.PageState.Page_Main)
            {
                TVController.SetPageState(TVController.PageState.Page_Main);
            }
        }
        else
        {
            
            main.SetActive(false);
            other.SetActive(true);
        }
    }
}
