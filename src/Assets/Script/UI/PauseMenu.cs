/*
 * Pause window with continue, restart and quit buttons. OnShow hides the payment and single popups
 * if they are open, and caches each button's BoxCollider and the UIGame screen. Each handler does
 * nothing while its collider is disabled; otherwise it passes the command to UIGame.
 * GetButtonTrans registers only the buttons with enabled colliders with TVController, so OnShow
 * must have run first.
 */
using UnityEngine;

public class PauseMenu:UIBase {
    public GameObject group;
    public UIButton btn_restart, btn_quit, btn_continue;
    BoxCollider continue_box, restart_box, quite_box;
    UIQuickPayment qp;
    UISinglePopup singlePopup;
    UIGame game;

    public bool isEnabled {
        get { return group.activeSelf; }
    }

    public override void OnLoad() {
        base.OnLoad();
        // group defaults to this object, so isEnabled then reports the menu's own active state.
        if (group == null) { group = gameObject; }
        isWindow = true;
    }

    public void BanQuit(bool value) {
        // Only restart and quit are switched; continue stays usable.
        btn_quit.isEnabled = !value;
        btn_restart.isEnabled = !value;
    }

    public static void Listen(UIButton btn, EventDelegate.Callback clickAct) {
        EventDelegate.Add(btn.onClick, clickAct);
    }

    public override void OnShow() {
        base.OnShow();
        InfoPopControl.instance.HidePurchaseFail();
        if (qp == null) { qp = UIManager.GetUI<UIQuickPayment>(); }
        if (qp.InShowing()) { qp.Hide(); }
        if (singlePopup == null) { singlePopup = UIManager.GetUI<UISinglePopup>(); }
        if (singlePopup.InShowing()) { singlePopup.Hide(); }
        continue_box = btn_continue.GetComponent<BoxCollider>();
        restart_box = btn_restart.GetComponent<BoxCollider>();
        quite_box = btn_quit.GetComponent<BoxCollider>();
        game = UIManager.GetUI<UIGame>();
    }

    void Continue() {
        if (!continue_box.enabled) { return; }
        // Continue fetches game again if it is still null, while Restart and Quit rely on OnShow
        // having set it.
        if (game == null) { game = UIManager.GetUI<UIGame>(); }
        game.Continue();
    }

    void Restart() {
        if (!restart_box.enabled) { return; }
        game.Restart();
    }

    void Quit() {
        if (!quite_box.enabled) { return; }
        game.Quit();
    }

    public override void GetButtonTrans() {
        base.GetButtonTrans();
        if (continue_box.enabled) {
            TVController.AddOneButton(btn_continue.transform, Continue, -1);
        }
        if (restart_box.enabled) {
            TVController.AddOneButton(btn_restart.transform, Restart, -1);
        }
        if (quite_box.enabled) {
            TVController.AddOneButton(btn_quit.transform, Quit, -1);
        }
    }
}
