/// <summary>
/// Numeric attribute codes in groups: flat base stats 101 to 105, percentage variants 109 to 113,
/// buff values 117 to 119 and 122, and coin bonuses 120 and 121.
/// </summary>
public enum AttributeType
{

    // 基础属性
    MoveSpeed   = 101,                      // 初始速度
    MaxSpeed    = 102,                      // 最大移动速度
    Accelerate  = 103,                      // 加速度
    TurnSpeed   = 104,                      // 转向速度
    Impact      = 105,                      // 碰撞减速
    // 百分比属性
    PerMoveSpeed= 109,
    /// <summary>
    /// Each percentage code is its flat counterpart's code plus 8, for example MaxSpeed 102 + 8 =
    /// PerMaxSpeed 110.
    /// </summary>
    PerMaxSpeed = 110,
    PerAccelerate=111,
    PerTurnSpeed=112,
    PerImpact   = 113,
    // 特效属性
	Glod		= 120,						// 提升金币
    PGlod       = 121,                      //百分比道具产出金币

    //buff类
    Phantom     = 117,                      // 幻影值
    Shield      = 118,                      // 无敌
	Sprint      = 119,						// 加速
    Magnet=122
}

/// <summary>
/// Separate girl attribute codes run from 1 to 17, skipping 10.
/// </summary>
public enum GirlAtbType
{
    MaxSpeed=1,//极速
    Accelate=2,
    TurnSpeed=3,
    Impact=4,
    OverTake=5,
    SprintTime=6,
    SprintCd=7,
    PhantomTime=8,
    MissileProb=9,
    NitrogenProb=11,
    NitrogenTime=12,
    ShieldProb=13,
    ShieldTime=14,
    MagnetTime=15,
    InvProb=16,
    CoinAdd=17,
}
