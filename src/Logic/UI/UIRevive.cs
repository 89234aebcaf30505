/*
 * Revive offer with a countdown, plus a pulsing button group and rotating decorations. Revive
 * starts a diamond purchase through Bill and pauses the countdown. A Bill success revives, while a
 * failure either hands the choice to the quick-payment panel or declines. The countdown finishing,
 * Skip, or a declined payment all end in Revived(false), which reports to GKManager and raises
 * hide, so the owner can close the window.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

[Serializable]
public class Cycle
{
    /// <summary>
    /// Each frame, Rotate turns trans around dir at rotateSpeed degrees per second using RealTime,
    /// and Reset restores the angles recorded by Init.
    /// </summary>
    public Transform trans;
    public float rotateSpeed = 30f;
    public Vector3 dir = Vector3.forward;
    Vector3 defEuler;

    public void Init()
    {
        defEuler = trans.eulerAngles;
    }
    public void Rotate()
    {
        trans.Rotate(rotateSpeed * dir * RealTime.deltaTime);
    }

    public void Reset()
    {
        trans.eulerAngles = defEuler;
    }
}

public class UIRevive : UIBase
{
    static int reviveDuration = 10;

    public Cycle[] rollCycles;

    public UILabel hintLabel;
    public Vector2 cdScale = new Vector2(0.8f, 2);
    public UILabel cdLabel;
    float price;

    public TextCd cd;

    public Transform bounceGroup;
    public float bounceDuration = 1f;
    public Vector2 bounceFactor = new Vector2(1f, 1.2f);
    TweenVar bounceAnim;
    float past;
    int dir = 1;

    Transform btnSkip;

    public event Action hide;

    UIQuickPayment payment;
    UISinglePopup singlePopup;

    public void Preset(string msg, float price)
    {
        hintLabel.text = msg;
        this.price = price;
    }

    public override void OnLoad()
    {
        base.OnLoad();
        // The countdown text scales between cdScale.x and cdScale.y, and running out counts as
        // skipping.
        cd = new TextCd(cdLabel, Vector3.one * cdScale.x, Vector3.one * cdScale.y);
        cd.finished += Skip;
        for (int i = 0; i < this.rollCycles.Length; i++)
        {
            rollCycles[i].Init();
        }
        // Halved because Update plays the tween forward and then backward; a configured 1 second
        // becomes 0.5 seconds each way.
        bounceDuration /= 2;
        bounceAnim = new TweenVar(bounceFactor.x, bounceFactor.y, bounceDuration);
        bounceAnim.easeType = EaseType.EaseInOutSine;
        // Called directly so the bounce starts from its rest values.
        OnDisable();
        btnSkip = transform.FindChild("Btn_Skip");
        isWindow = true;
    }

    public override void OnShow()
    {
        base.OnShow();
        cd.Play(reviveDuration);
        // Bill callbacks are rebound on every show; OnDisable clears fail.
        Bill.instance.success = Success;
        Bill.instance.fail = Fail;
        if (payment == null)
        {
            payment = UIManager.GetUI<UIQuickPayment>();
        }
        if (singlePopup == null)
        {
            singlePopup = UIManager.GetUI<UISinglePopup>();
        }
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        TVController.AddOneButton(bounceGroup, this.Revive);
        TVController.AddOneButton(btnSkip, Skip);
    }

    public void Revive()
    {
        Bill.instance.Begin(MoneyType.Diamond, Config.ReviveRmb, Config.ReviveBillID, false);
        isPause = true;
        cd.Pause(isPause);
    }
    public void Skip()
    {
        Revived(false);
    }

    void OnDisable()
    {
        Bill.instance.fail = null;
        past = 0f;
        dir = 1;
        bounceGroup.localScale = bounceFactor.x * Vector3.one;
    }

    /// <summary>
    /// past climbs to bounceDuration and then falls back to 0, so the scale swings between
    /// bounceFactor.x and bounceFactor.y.
    /// </summary>
    private void Update()
    {
        past += dir * RealTime.deltaTime;
        float value = bounceAnim.Update(past);
        if (dir == 1 && past >= bounceDuration)
        {
            dir = -1;
        }
        if (dir == -1 && past <= 0f)
        {
            dir = 1;
        }
        bounceGroup.localScale = value * Vector3.one;
        cd.Update();
        for (int i = 0; i < rollCycles.Length; i++)
        {
            rollCycles[i].Rotate();
        }

        // A single popup shown during payment gets Result as its answer handler, so its choice
        // either retries Revive or declines.
        if(singlePopup!=null && singlePopup.InShowing() && singlePopup.result==null)
        {
            singlePopup.result = Result;
        }


        //判断是否继续倒数
        if (singlePopup != null && payment != null && isPause && !singlePopup.InShowing() && !payment.InShowing())
        {
            isPause = false;
            cd.Pause(isPause);
        }
    }

    private void Success(int[] paras)
    {
        Revived(true);
    }

    /// <summary>
    /// If the quick-payment panel is open, the decision is deferred to its result; otherwise the
    /// revive is declined.
    /// </summary>
    private void Fail()
    {
        //如果有payment面板，执行payment过程
        if (payment.InShowing())
        {
            payment.result = Result;
        }
        else
        {
            Revived(false);
        }
    }

    private void Result(bool result)
    {
        if (result)
        {
            this.Revive();
        }
        else
        {
            Revived(false);
        }
    }

    private bool isPause = false;
    /// <summary>
    /// Unpauses and then stops the countdown, reports the outcome, raises hide, and resets the
    /// decorations to their initial angles.
    /// </summary>
    void Revived(bool value)
    {
        isPause = false;
        cd.Pause(isPause);
        GKManager.SetRevive(value);
        cd.Stop();
        if (hide != null)
        {
            hide();
        }
        for (int i = 0; i < rollCycles.Length; i++)
        {
            rollCycles[i].Reset();
        }
    }

}
