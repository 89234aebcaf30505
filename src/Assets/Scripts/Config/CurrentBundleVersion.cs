/// <summary>
/// 工程中固定配置，每次审核通过一个新的版本时修改，用于本地版本的标记
/// </summary>
public class CurrentBundleVersion
{
    public static readonly string bundleIdentifier = "com.example.racinggame.store";
    /// <summary>
    /// Unlike the readonly identifier, this is a mutable static and can be reassigned at run time.
    /// </summary>
    public static string version = "0.6.5";
}
