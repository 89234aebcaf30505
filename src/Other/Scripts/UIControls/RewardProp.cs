using System.Collections.Generic;

/// <summary>
/// 一个奖励宝箱: 宝箱道具和打开后的道具
/// </summary>
public class RewardProp
{
    // 宝箱的道具Id
    public int Id;

    // 宝箱里的道具
    public List<PropInfo> PropList;
}
