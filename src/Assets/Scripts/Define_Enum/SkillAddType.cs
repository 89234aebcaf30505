/// <summary>
/// 女郎给赛车加的基础属性(与GirlAtbType一致)
/// </summary>
public enum SkillAddType
{
    SpeedMax = 1,       //极速
    Acc = 2,            //加速度
    CornerSpeed = 3,    //转向速度
    ack = 4,            //撞击
}
