/// <summary>
/// 女郎强化类型(与GirlAtbType一致)
/// </summary>
public enum EnhanceType
{
    EngineState = 1,    //引擎: 加极速
}
