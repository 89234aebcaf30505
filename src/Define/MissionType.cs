using UnityEngine;

/// <summary>
/// Same names as AchType but different numbers, e.g. Drift is 3 here and 4 there, so the two do not
/// convert by cast.
/// </summary>
public enum MissionType {
    DestroyCar       =   0,//   破坏车辆
    PropGat          =   1,//   领取道具
    CompleteMatch    =   2,//   完场比赛
    Drift            =   3,//   漂移
    PropUse          =   4,//   使用道具
    OverTake         =   5,//   超越次数
}
