using System.Diagnostics;

/// <summary>
/// 计时表,测量运算耗时
/// </summary>
public class Watch
{
    private static Stopwatch m_Watch = new Stopwatch();

    /// <summary>
    /// 从0开始重新计时
    /// </summary>
    public static void ReStartWatch()
    {
        m_Watch.Reset();
        m_Watch.Start();
    }
}
