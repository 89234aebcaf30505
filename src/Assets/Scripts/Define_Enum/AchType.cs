/// <summary>
/// Values run 0 to 11 with no gaps: the first eight are counts, the last four track ownership or
/// levels.
/// </summary>
public enum AchType
{
    DestroyCar = 0,     //车子破坏数量
    PropGat = 1,        //道具领取数量成就
    PropUse = 2,        //道具使用数量成就
    OverTake = 3,       //超车数量成就
    Drift = 4,          //漂移数量成就
    Cup = 5,            //奖杯成就
    CompleteMatch = 6,  //完成比赛数量
    CompleteGK = 7,     //完成关卡数成就
    Car = 8,            //车子数量进度
    Girl = 9,           //女郎数量进度
    Carlev = 10,        //车子等级进度
    GirlLev = 11,       //女郎等级进度
}
