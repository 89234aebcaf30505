/// <summary>
/// 加载参数
/// </summary>
public class LoadParam
{
    /// <summary>
    /// 配置资源的分组: 和表格文件一样自动释放
    /// </summary>
    public const int ExcelLoad = AssetGroup.AutoFree;
}
