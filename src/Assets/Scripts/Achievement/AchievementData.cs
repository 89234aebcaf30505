/// <summary>
/// Plain value type, so a copy read from a collection does not update the stored entry.
/// </summary>
public struct AchievementData
{
    public int id;          // 成就ID
    public string description;  // 描述text的ID
    public int curProgress; // 当前进度
    public int max;         // 最大进度
    public string bonusType;    // 奖励类型
    public int bonusCount;      // 奖励数量
}
