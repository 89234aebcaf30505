/*
 * Popup that offers to buy an item when gold or diamonds run short. Set fills the icon, count,
 * message and item id, and OK asks UIStore to buy that id. The store's dealSuccess reply reports
 * the outcome through the one-shot result callback and closes the popup. On success the reply also
 * raises paySuccess. The pause callback pauses the game while the popup shows over a running game
 * and unpauses it on close, disable or reply, so pause must be set before any of these happen.
 */
using UnityEngine;
using System;

public class UIQuickPayment : UIPopup
{
    public UISprite icon;
    public UILabel count;
    public UILabel itemNameLabel;
    UIStore store;
    public Action<bool> pause;
    public GameObject hint;
    string goldStr = "金币";
    string dimondStr = "钻石";
    string lackofStr = "不足，是否购买?";

    UIButton ok;

    public event Action paySuccess;
    public Action<bool> result;

    public override void OnLoad()
    {
        base.OnLoad();

        goldStr = LanguageManager.Instance.GetText(goldStr);
        dimondStr = LanguageManager.Instance.GetText(dimondStr);
        lackofStr = LanguageManager.Instance.GetText(lackofStr);

        closed += () => { pause(false); };

        ok = transform.FindChild("Ok").GetComponent<UIButton>();
        EventDelegate.Add(ok.onClick, Purchase);

        store = UIManager.GetUI<UIStore>();
        store.dealSuccess += store_dealSuccess;
        isWindow = true;
    }

    void OnEnable()
    {
        hint.SetActive(Save.GetPackData().isFirstExchange);
    }

    public override void OnShow()
    {
        base.OnShow();
        if (UIManager.GetUI<UIGame>().InShowing())
        {
            pause(true);
        }
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        TVController.AddOneButton(ok.transform, Purchase);
        TVController.AddOneButton(closeBtn.transform, CloseWindow);
    }

    private int id = -1;

    void CloseWindow()
    {
        if (result != null)
        {
            result(false);
            result = null;
        }
        Close();
    }

    void store_dealSuccess(bool success, int id)
    {
        // Deal replies arrive for any store purchase, and only those received while this popup is
        // showing are handled.
        if (!InShowing())
        {
            return;
        }
        if (success)
        {
            // Logs one of two messages, depending on whether the deal id matches this popup's id.
            ToolLog.LogError( LogUser.All, this.id == id ? "快捷支付成功" : "快捷支付失败");
            if (result != null)
            {
                result(true);
                // result is cleared after each call, so the caller hears the outcome only once.
                result = null;
            }
            WindowPop.instance.PopOut();
            if (this.paySuccess != null)
            {
                this.paySuccess();
            }
        }
        else
        {
            if (result != null)
            {
                result(false);
                result = null;
            }
            WindowPop.instance.PopOut();
        }
        pause(false);
    }

    void Purchase()
    {
        store.Item_buy(id,false);
    }

    void OnDisable()
    {
        pause(false);
    }

    public void Set(MoneyType costType, string imgName, string count, int id)
    {
        icon.spriteName = imgName;
        this.count.text = count.ToString();
        // Any cost type other than Coin uses the diamond text.
        itemNameLabel.text = (costType == MoneyType.Coin? goldStr :dimondStr)+" "+lackofStr;
        this.id = id;
    }
}
