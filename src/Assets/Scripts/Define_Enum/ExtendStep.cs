using UnityEngine;

public enum ExtendStep
{
    In = 0, //渐显
    Stay1 = 1,//停留
    Move = 2,//移动
    /// <summary>
    /// None is 3, not 0, so a zero-initialized field starts at In.
    /// </summary>
    None = 3,
}
