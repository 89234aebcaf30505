using UnityEngine;

public enum RoadType
{
    None = 0,                 //空类型
    /// <summary>
    /// Road kinds start at 8; values 1 to 7 have no member.
    /// </summary>
    Straight = 8,             // 直路
    LeftCurve = 9,            // 左弯
    RightCurve = 10,          // 右弯
    Curve = 11,               // 弯路(不分左右)
}
