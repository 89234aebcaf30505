/// <summary>
/// 摄像机类型(CameraProperty中的序号)
/// </summary>
public enum CamerType
{
    Follow_Car = 0,         //跟随赛车
    Follwo_Flight = 1,      //飞行跟随
}
