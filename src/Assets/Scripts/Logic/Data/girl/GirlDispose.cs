using System.Collections.Generic;

/// <summary>
/// 出战女郎给比赛的加成
/// </summary>
public class GirlDispose
{
    public static readonly GirlDispose Instance = new GirlDispose();

    /// <summary>
    /// 当前女郎的加成
    /// </summary>
    public GirlAtbs girlAtbs;

    public GirlDispose()
    {
        girlAtbs = new GirlAtbs();
    }

    /// <summary>
    /// 进入比赛时,按出战女郎当前等级(PlayerInfo.girlEnhance)取加成
    /// </summary>
    public void Init()
    {
        girlAtbs = new GirlAtbs();
        // 超车速度配置为百分比
        girlAtbs.OverTake.OverTakeSpeed = GetValue(GirlAtbType.OverTake, 0) / 100f;
        girlAtbs.OverTake.OverTakeTime = GetValue(GirlAtbType.OverTake, 1);
        girlAtbs.SprintTime = GetValue(GirlAtbType.SprintTime, 0);
        girlAtbs.SprintCd = GetValue(GirlAtbType.SprintCd, 0);
        girlAtbs.PhantomTime = GetValue(GirlAtbType.PhantomTime, 0);
        girlAtbs.NitrogenProb = (int)GetValue(GirlAtbType.NitrogenProb, 0);
        girlAtbs.NitrogenTime = GetValue(GirlAtbType.NitrogenTime, 0);
        girlAtbs.ShieldProb = (int)GetValue(GirlAtbType.ShieldProb, 0);
        girlAtbs.ShieldTime = GetValue(GirlAtbType.ShieldTime, 0);
        girlAtbs.MagnetTime = GetValue(GirlAtbType.MagnetTime, 0);
        girlAtbs.CoinAdd = GetValue(GirlAtbType.CoinAdd, 0);
        // 导弹, 护盾(无敌)
        girlAtbs.PropProbDict["1001001"] = (int)GetValue(GirlAtbType.MissileProb, 0);
        girlAtbs.PropProbDict["1001003"] = (int)GetValue(GirlAtbType.InvProb, 0);
    }

    private float GetValue(GirlAtbType pType, int pValueIndex)
    {
        return PlayerInfo.GetGirlValue((int)pType, pValueIndex, 0);
    }
}

/// <summary>
/// 女郎加成(字段与GirlAtbType对应)
/// </summary>
public class GirlAtbs
{
    /// <summary>
    /// 超车加成
    /// </summary>
    public class OverTakeAtbs
    {
        // 超车速度加成(比例)
        public float OverTakeSpeed;
        // 超车时间加成
        public float OverTakeTime;
    }

    public OverTakeAtbs OverTake = new OverTakeAtbs();
    public float SprintTime;
    public float SprintCd;
    public float PhantomTime;
    public int NitrogenProb;
    public float NitrogenTime;
    public int ShieldProb;
    public float ShieldTime;
    public float MagnetTime;
    // 结算金币加成(百分比)
    public float CoinAdd;

    /// <summary>
    /// 使用道具时不消耗的概率(百分比),按道具Id: 导弹,风火轮,护盾
    /// </summary>
    public Dictionary<string, int> PropProbDict = new Dictionary<string, int>()
    {
        {"1001001", 0},
        {"1001002", 0},
        {"1001003", 0},
    };
}
