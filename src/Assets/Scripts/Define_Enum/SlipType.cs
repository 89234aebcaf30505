using UnityEngine;

public enum SlipType
{
    In=0,//切出去
    PingPong=1,//乒乓
    Out=2,//切进去
    /// <summary>
    /// NoSlip equals In (0), so the two compare equal and cannot be separate switch cases.
    /// </summary>
    NoSlip=In,//切出后停住
}
