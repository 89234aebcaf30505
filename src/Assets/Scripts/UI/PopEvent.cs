/// <summary>
/// 弹出提示的Id(PopNotity.Pop, Statistics表中的格式)
/// 1为购买赛车
/// </summary>
public class PopEvent
{
    /// <summary>
    /// 招募女郎成功 {0}女郎名
    /// </summary>
    public const int RecruitSuccess = 2;

    /// <summary>
    /// 出战女郎已更换
    /// </summary>
    public const int WarehouseInfoChanged = 3;
}
