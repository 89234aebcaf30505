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
        GameObject MainCamera =Camera.main.gameObject;
        MainCamera.AddComponent<Test>();
    }

    public static void ResetCameraRect()
    {
    }
}
