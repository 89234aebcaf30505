using System.Collections.Generic;

/// <summary>
/// 一局比赛的结算信息
/// </summary>
public class RewardInfo
{
    // 评级
    public GKRewardLevel RewardLevel;

    // 比赛中拾取的金币
    public int CoinGather;

    // 通关的基础金币
    public int CoinBase;

    // 奖励宝箱
    public List<RewardProp> PropList;

    // 成绩说明
    public string result;

    // 是否最好成绩
    public bool isMaxLevel;
}
