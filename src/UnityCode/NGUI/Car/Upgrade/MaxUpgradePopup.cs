/*
 * Confirmation popup for upgrading a car straight to its top level. UICarUpgrade fills cost, calls
 * Set with the car, the max level and the stat pairs, then opens the popup. Yes charges the shown
 * cost from the pack. If the balance is enough, it shows the max state on the upgrade panel and
 * saves the car at max level; otherwise it opens quick payment for diamonds.
 */
using UnityEngine;

public class MaxUpgradePopup : UIPopup
{
    public CarPropertyBar speed;
    public CarPropertyBar acc;
    public CarPropertyBar cornerSpeed;

    public Cost cost;

    public UILabel buttonName;
    /// <summary>
    /// Translated once in OnLoad and shown as the confirm button's caption.
    /// </summary>
    string buttonNameStr = "花费:";

    public System.Action success;

    int id;
    int maxLv;

    [HideInInspector]
    public UICarUpgrade ui;

    CarLevelData max;

    /// <summary>
    /// TV navigation pair, the Yes button and the close button, registered in GetButtonTrans.
    /// </summary>
    Transform[] obj = new Transform[2];
    TVController.click[] click = new TVController.click[2];

    public override void OnLoad()
    {
        base.OnLoad();
        
        buttonNameStr = LanguageManager.Instance.GetText(buttonNameStr);
        buttonName.text = buttonNameStr;

        obj[0] = transform.FindChild("Btn_Yes");
        click[0] = Yes;

        obj[1] = closeBtn.transform;
        click[1] = Close; 

        UIButton yesBtn = obj[0].GetComponent<UIButton>();
        EventDelegate.Add(yesBtn.onClick, Yes);

        speed.Load();
        acc.Load();
        cornerSpeed.Load();

        isWindow = true;

    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        TVController.AddTVbutton(obj, click);
    }

    void Yes()
    {
        PackData pack = Save.GetPackData();
        bool isEnough;
        // pack.Cost reports through isEnough whether the balance covered the charge.
        pack.Cost(cost.type, cost.count, out isEnough);
        if (isEnough)
        {
            bool isMax = true;
            ui.upgrade.ShowProperties(id, maxLv, maxLv, max, max, ref isMax);
            ui.SaveCar(id, maxLv, true);
            SlipEffect.instance.PingPong();
            WindowPop.instance.PopOut();

            UIseLoader.SendTongJi("use_GaiZhuangCheMan");
        }
        else
        {
            int need = cost.count;
            // The gap between the diamond balance and the needed amount picks which exchange offer
            // to suggest.
            int lack = Mathf.Abs(pack.DiamondCount - need);
            UIExchange exchange = UIManager.GetUI<UIExchange>();
            ExchangeItem item = exchange.FindRightPay(MoneyType.Diamond, lack);
            UIQuickPayment pay = UIManager.GetUI<UIQuickPayment>();
            pay.Set(MoneyType.Diamond, item.img.spriteName, item.count.text, item.id);
            WindowPop.instance.PopIn(pay.gameObject);
        }
    }

    void RePay()
    {
        Yes();
    }

    public void Set(int carID, int maxLv, CarLevelData cur, CarLevelData max)
    {
        id = carID;
        this.maxLv = maxLv;
        this.max = max;
        speed.UpdateProgress(cur.maxSpeed, max.maxSpeed);
        acc.UpdateProgress(cur.acc, max.acc);
        cornerSpeed.UpdateProgress(cur.cornerSpeed, max.cornerSpeed);
    }
}
