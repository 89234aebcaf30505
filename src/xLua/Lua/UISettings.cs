/*
 * Settings window with voice, hand and notification switches bound to the saved Settings. Handlers
 * are subscribed before each switch is loaded, so loading fires them once and applies the saved
 * volume and hand mode immediately. Voice and hand changes are written and applied at once. A
 * notification change is only written at first; on disable, pushes are sent or cancelled if the
 * value differs from the one recorded at load or at the last disable.
 */
using UnityEngine;

public class UISettings : UIBase
{
    public UISwitch voice;
    public UISwitch hand;
    public UISwitch notify;
    Transform helpBtn;
    Transform aboutBtn;
    Transform closeBtn;
    Transform[] obj1=new Transform[2];
    Transform[] obj2=new Transform[2];
    TVController.click[] click1=new TVController.click[2];
    TVController.click[] click2=new TVController.click[2];

    Settings settings;
    bool notifyState;

    public override void OnLoad()
    {
        base.OnLoad();
        isWindow=true;
        settings = Save.GetSettingsData();
        voice.switched += voice_switched;
        hand.switched += Hand_Switched;
        notify.switched += (state) => { settings.isNotifyOn = state; };
        voice.LoadStart(settings.isVoiceOn);
        // The hand switch's on state means right hand.
        hand.LoadStart(settings.operateMode == (int)OperateMode.Hand_Right);
        notifyState = settings.isNotifyOn;
        notify.LoadStart(notifyState);

        Transform t = this.transform;
        helpBtn=t.FindChild("Back/InnerBack/Btn_Help");
        aboutBtn=t.FindChild("Back/InnerBack/Btn_About");
        closeBtn=t.FindChild("Close");
        obj1[0]=voice.transform;
        obj1[1]=t.FindChild("Back/InnerBack/Btn_Help");
        obj2[0]=notify.transform;
        obj2[1]=t.FindChild("Back/InnerBack/Btn_About");
        // TV navigation forms two rows: voice and help, then notification and about.
        click1[0]=ChangeVoice;
        click1[1]=OnHelp;
        click2[0]=ChangeNotify;
        click2[1]=OnAbout;
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        TVController.AddTVbutton(obj1,click1,true);
        TVController.AddTVbutton(obj2,click2,true);
        TVController.AddOneButton(closeBtn,Close);
    }

    public override void OnShow()
    {
        base.OnShow();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    void ChangeVoice()
    {
        bool state=voice.state;
        // Reloading with the inverted state fires the switched handlers as a click would, but
        // plays no sound.
        voice.LoadStart(!state);
    }

    void ChangeHandle()
    {
        bool state=hand.state;
        hand.LoadStart(!state);
    }

    void ChangeNotify()
    {
        bool state=notify.state;
        notify.LoadStart(!state);
    }

    void Hand_Switched(bool isRightHand) 
    {
        OperateMode mode = isRightHand ? OperateMode.Hand_Right : OperateMode.Hand_Left;
        settings.operateMode = (int)mode;
        HandChange.mode = mode;
    }

    void voice_switched(bool on)
    {
        // Mutes by setting the global listener volume to 0 rather than stopping audio.
        AudioListener.volume = on ? 1 : 0;
        settings.isVoiceOn = on;
    }

	public void Close() 
	{
	    WindowPop.instance.PopOut();
	}
    public void OnHelp()
    {
        InfoPopControl.instance.Pop(InfoPopType.Help);
    }
    public void OnAbout()
    {
        InfoPopControl.instance.Pop(InfoPopType.About);
    }
    void OnDisable()
    {
        // Skips the push call when the setting ended where it started.
        if (notifyState != settings.isNotifyOn)
        {
            notifyState = settings.isNotifyOn;
            if (notifyState)
                Pay.SendPush();
            else
                Pay.CancelPush();
        }
    }
}
