/*
 * Turns screen taps and TV-remote clicks on the dialogue panel into calls to ShowDialogue on
 * DialogueManager's first active dialogue. The tap handler is added on enable and removed on
 * disable or destroy. The remote buttons are registered one second after enabling.
 */
using UnityEngine;

public class DialogueUI : UIBase 
{

    public GameObject SkipButton;

    void OnEnable()
    {
        EasyTouch.On_SimpleTap += On_SimpleTap;
        Invoke("GetButtonTrans", 1);
    }
    void OnDisable()
    {
        UnsubscribeEvent();
    }
    void OnDestroy()
    {
        UnsubscribeEvent();
    }
    void UnsubscribeEvent()
    {
        EasyTouch.On_SimpleTap -= On_SimpleTap;
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();

        TVController.SetFingerActive(true);
        TVController.ClearAllTVbutton();
        // The whole panel counts as one remote button. The skip button is added only when it is
        // shown; otherwise the CG skip button is added if one exists.
        TVController.AddOneButton(this.transform, new TVController.click(On_SimpleTap), -1);
        if(SkipButton.activeInHierarchy)
        {
            TVController.AddOneButton(SkipButton.transform, new TVController.click(On_SimpleTap), -1);
        }
        else if (CgDispose.SkipBtn)
        {
            TVController.AddOneButton(CgDispose.SkipBtn.transform, new TVController.click(CgDispose.SkipCgOnClick), -1);
        }
        TVController.RefreshFinger();
    }
    void On_SimpleTap()
    {
        DialogueManager.Instance.CurDialogueList[0].ShowDialogue();
    }


    void On_SimpleTap(Gesture gesture)//轻戳管理
    {
        Debug.Log("On_SimpleTap");
        // Taps that pick no object, or that pick SkipButton, leave the dialogue unchanged.
        if (gesture.pickObject != null && gesture.pickObject != SkipButton)
        {
            if (CgDispose.SkipBtn == null)
            {
                DialogueManager.Instance.CurDialogueList[0].ShowDialogue();
            }
            else if (gesture.pickObject != SkipButton)
            {
                DialogueManager.Instance.CurDialogueList[0].ShowDialogue();
            }
        }
    }

}
