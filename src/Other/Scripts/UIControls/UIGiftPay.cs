/*
 * Gift purchase popup. It shows the fee from billing row 429, and buying first runs the close
 * handlers, including MPControl.Begin, then buys store item cosumID.
 */
using UnityEngine;
public class UIGiftPay : UIPopup
{
    public GameObject btn_get;
    public UILabel moneyLab;
    static EventDelegate.Callback eo;

    public int cosumID = 8;

    public override void OnLoad()
    {
        EventDelegate.Add(closeBtn.onClick, () =>
        {
            MPControl.instance.Begin();
        });

        base.OnLoad();

        moneyLab.text = CsvTable<BillingCode>.GetRow(429).FEE.ToString();

        UIEventListener.Get(btn_get).onClick += Buy;

        isWindow = true;
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        TVController.AddOneButton(btn_get.transform, Buy);
        TVController.AddOneButton(closeBtn.transform, Hide);
    }

    void Buy()
    {
        Buy(btn_get);
    }

    void Buy(GameObject go)
    {
        // Running the close delegates means a purchase also closes the popup and resumes
        // MPControl.
        EventDelegate.Execute(this.closeBtn.onClick);
        UIManager.GetUI<UIStore>().Item_buy(cosumID, false);
    }
}
