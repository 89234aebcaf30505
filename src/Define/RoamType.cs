using UnityEngine;

public enum RoamType
{
    /// <summary>
    /// Manual is 0, the default of an unset field.
    /// </summary>
    Manual=0,//手动控制
    Auto=1,//自动控制
}
