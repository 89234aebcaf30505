/*
 * Quit confirmation popup: No closes it, and Yes closes it and quits the application. The same two
 * actions are kept in index-matched arrays, No then Yes, which GetButtonTrans registers for TV
 * remote navigation.
 */
using UnityEngine;

public class UIQuitDialog : UIPopup
{
    private Transform[] obj = new Transform[2];
    private TVController.click[] click = new TVController.click[2];
    public override void OnLoad()
    {
        base.OnLoad();
        UIButton yes = transform.Find("Yes").GetComponent<UIButton>();
        UIButton no = transform.Find("No").GetComponent<UIButton>();

        EventDelegate.Add(yes.onClick, () => { Quit(); });
        EventDelegate.Add(no.onClick, () => { Cancel(); });
        // obj and click must stay index-aligned, so that each focused button runs its own action.
        obj[0] = no.transform;
        obj[1] = yes.transform;
        click[0] = Cancel;
        click[1] = Quit;
        isWindow = true;
    }

    void Cancel()
    {
        WindowPop.instance.PopOut();
    }

    void Quit()
    {
        WindowPop.instance.PopOut();
        Application.Quit();
    }

    public override void OnShow()
    {
        base.OnShow();
    }
    public override void OnHide()
    {
        base.OnHide();
    }
    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        TVController.AddTVbutton(obj, click);
    }
}
