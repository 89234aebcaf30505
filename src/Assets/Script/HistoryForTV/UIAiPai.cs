/*
 * A popup whose close button, wired in OnLoad, also shows the AiPaiContent info pop through
 * InfoPopControl.
 */
using UnityEngine;

public class UIAiPai : UIPopup
{
    private static EventDelegate.Callback ed;

    public override void OnLoad()
    {
        base.OnLoad();

        EventDelegate.Add(closeBtn.onClick, () =>
            {
                InfoPopControl.instance.Pop(InfoPopType.AiPaiContent);
            });
    }
}
