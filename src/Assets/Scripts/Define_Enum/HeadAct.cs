using UnityEngine;

public enum HeadAct
{
    /// <summary>
    /// Null is 0, so an unset field means no action.
    /// </summary>
    Null    = 0, //空
    Scale   = 1, //缩放
    Color   = 2, //颜色
    Vibrate = 3, //震动
}
