/*
 * Fail-guide window shown after a lost race. It offers jumps to the car purchase, car upgrade or
 * girl screens, or closing to resume. Each action is wired both to the button click and to TV
 * remote navigation.
 */
using UnityEngine;
public class UIFailGuide : UIBase
{
    public UIButton naviToBuyCar;
    public UIButton naviToUpgrade;
    public UIButton naviToGirl;
    public UIButton close;
    BoxCollider close_box;
    BoxCollider buy_box;
    BoxCollider girl_box;
    public override void OnLoad()
    {
        base.OnLoad();
        EventDelegate.Add(naviToBuyCar.onClick, BuyCar);
        EventDelegate.Add(naviToUpgrade.onClick, Upgrade);
        EventDelegate.Add(naviToGirl.onClick, ShowGirl);

        EventDelegate.Add(close.onClick, Close);

        close_box = close.GetComponent<BoxCollider>();
        buy_box = naviToBuyCar.GetComponent<BoxCollider>();
        girl_box = naviToGirl.GetComponent<BoxCollider>();
        isWindow = true;
    }
    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        TVController.AddOneButton(naviToBuyCar.transform, BuyCar);
        TVController.AddOneButton(naviToUpgrade.transform, Upgrade);
        TVController.AddOneButton(naviToGirl.transform, ShowGirl);
        // The close button is offered to TV navigation only while its collider is enabled; buy and
        // girl are gated the same way inside their handlers, while upgrade is not.
        if (close_box.enabled)
            TVController.AddOneButton(close.transform, Close);
    }
    /// <summary>
    /// Pops the window and starts MPControl, which ResultControl.BeforeEnd does not do when it
    /// shows this guide.
    /// </summary>
    void Close()
    {
        UIGlobal.PopOut();
        MPControl.instance.Begin();
    }
    void OnEnable()
    {
        Tutorial.instance.Enter(this);
        InfoPopControl.instance.HidePurchaseFail();
    }
    void BuyCar()
    {
        if(buy_box.enabled)
        JumpToUI("CarPurchase");
    }

    /// <summary>
    /// Pops the window before calling ResultControl.Finish, which ends the settlement, leaves the
    /// race and restores the music, and only then switches to the target UI.
    /// </summary>
    void JumpToUI(string name)
    {
        UIGlobal.PopOut();
        ResultControl.instance.Finish();
        UIChange.instance.JumpTo(name);
    }
    public void Upgrade()
    {
        JumpToUI("CarUpgrade");
    }
    void ShowGirl()
    {
        if (girl_box.enabled)
        {
            JumpToUI("Girl");
        }
    }
}
