public enum NAType
{
    Elude = 1,//逃跑
    Block = 2,//堵截

    /// <summary>
    /// Pursue jumps to 200 rather than following at 3.
    /// </summary>
    Pursue = 200,//追逐
}

public enum RaceTimeType
{
    CountDown,//倒计时
    Timer,//计时
}
