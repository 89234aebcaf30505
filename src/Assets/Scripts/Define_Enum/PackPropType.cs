/// <summary>
/// 组合道具类型(Prop表Type, 与PropType.Pack一致)
/// </summary>
public enum PackPropType
{
    ComboProp = 4,      //礼包: 固定道具+随机道具
}
