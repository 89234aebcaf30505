using UnityEngine;


/// <summary>
/// 主文件方法
/// </summary>
public class MainDispose
{
    /// <summary>
    /// 挂载脚本
    /// </summary>
    public static void AddTestScript()
    {
        // Needs Camera.main to exist. Each call adds another Test component.
        Camera.main.gameObject.AddComponent<Test>();
    }

    public static void ResetCameraRect()
    {
    }
}
