/*
 * Forwards NGUI press events on its own object to a callback set in OnLoad, passing itself and the
 * press state; OnLoad also records the object's pixel position.
 */
using UnityEngine;

public class CupRewardTrigger : MonoBehaviour 
{
    public GKRewardLevel reward = GKRewardLevel.silver;

    private Transform clickArea;

    public Vector3 pxPos { get; private set; }

	private System.Action<CupRewardTrigger,bool> pressed;

    /// <summary>
    /// 开始记下位置【作为扑地的起点】
    /// </summary>
    public void OnLoad(System.Action<CupRewardTrigger, bool> pressed)
    {
        clickArea = transform;
        // Calling OnLoad again adds a second handler, so each press reaches the callback twice.
        UIEventListener.Get(clickArea.gameObject).onPress += OnPressed;
        pxPos = UIGlobal.GetPxPos(clickArea);
		this.pressed = pressed;
    }

    /// <summary>
    /// 进行关卡才触发扑地
    /// </summary>
    private void OnPressed(GameObject obj, bool isPress)
    {
        pressed(this, isPress);
    }
}
