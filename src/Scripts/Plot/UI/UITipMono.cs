/*
 * Holds the bubble parts that UITip reads. After one second it records two anchor positions as the
 * screen bounds for tips and mirrors them: a top of 300 gives a bottom of -300.
 */
using UnityEngine;

public class UITipMono : MonoBehaviour
{
    public Transform TipTrans;
    public UILabel TipLabel;
    public UISprite TipSprite;
    public UIAnchor Left;
    public UIAnchor Top;

	void Start ()
    {
        if (Left)
        {
            Left.uiCamera = GameObject.Find("UI Root/Camera").GetComponent<Camera>(); ;
        }
        if (Top)
        {
            Top.uiCamera = GameObject.Find("UI Root/Camera").GetComponent<Camera>(); ;	 
        }
        Invoke("SetPoint", 1);
	}
    void SetPoint()
    {
        UITipDefine.Top_Y = Top.transform.localPosition.y;
        UITipDefine.Buttom_y = - UITipDefine.Top_Y;
        UITipDefine.Left_X = Left.transform.localPosition.x;
        UITipDefine.Right_X = -UITipDefine.Left_X;
        
    }
}
