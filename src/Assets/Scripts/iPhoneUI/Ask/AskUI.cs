/*
 * Handles the two-choice panel. Each button, whether touched or clicked through the TV remote,
 * ends the current ask and reports the chosen answer to StoryManager. The story, action and
 * answers come from what DialogueManager.StartAsk stored.
 */
using UnityEngine;

public class AskUI : UIBase 
{
    public UIButton[] AskBtn = new UIButton[2];

    /// <summary>
    /// Only buttons assigned in the inspector get a click handler.
    /// </summary>
    private void Start () 
    {
        if (AskBtn[0])
        {
            EventDelegate.Add(AskBtn[0].onClick, new EventDelegate.Callback(delegate(){
                AskBtn_1OnClick();
            }));
        }
        if (AskBtn[1])
        {
            EventDelegate.Add(AskBtn[1].onClick, new EventDelegate.Callback(delegate(){
                AskBtn_2OnClick();
            }));
        }

	}

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        Debug.Log("AskUI--GetButtonTrans");
        // Registers both answers and the CG skip button as remote buttons.
        TVController.AddOneButton(AskBtn[0].transform, new TVController.click(AskBtn_1OnClick), -1);
        TVController.AddOneButton(AskBtn[1].transform, new TVController.click(AskBtn_2OnClick), -1);
        TVController.AddOneButton(CgDispose.SkipBtn.transform, new TVController.click(CgDispose.SkipCgOnClick), -1);
        TVController.RefreshFinger();
    }

    
    private void AskBtn_1OnClick()
    {
        Debug.Log("Choose 1:" + DialogueManager.Instance.CurActionId);
        // The ask is ended before FinishAction. Button 1 reports the askId of the first AskItem,
        // and button 2 uses the second.
        DialogueManager.Instance.CurAsk.EndAsk();
        StoryManager.FinishAction(
            DialogueManager.Instance.CurStoryId, 
            DialogueManager.Instance.CurActionId,
            DialogueManager.Instance.CurAsk.AskItemList[0].askId);
        
    }

    private void AskBtn_2OnClick()
    {
        Debug.Log("Choose 2:" + DialogueManager.Instance.CurActionId);
        DialogueManager.Instance.CurAsk.EndAsk();
        StoryManager.FinishAction(
            DialogueManager.Instance.CurStoryId,
            DialogueManager.Instance.CurActionId,
            DialogueManager.Instance.CurAsk.AskItemList[1].askId);
    }
}
