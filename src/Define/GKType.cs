/*
 * Level kinds numbered 0 to 11.
 */
using UnityEngine;

public enum GKType
{
    story       =   0,
    gather      =   1,
    chase       =   2,
    overtake    =   3,
    time        =   4,
    drifting    =   5,
    elude       =   6,
    destroy     =   7,
    combo       =   8,
    strike          =   9, //击打关卡类型
    Qualifying=10,
    Level       =   11, //闯关(隐藏玩家)
    /// <summary>
    /// Alias of story, so none and story both equal 0.
    /// </summary>
    none        =   story, //没有比赛的关卡
}
