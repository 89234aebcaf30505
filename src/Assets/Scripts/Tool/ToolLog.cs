using UnityEngine;

/// <summary>
/// 日志工具: 每条日志带上写它的人
/// </summary>
public class ToolLog
{
    public static void Log(LogUser pUser, params object[] pMsgs)
    {
        if (pUser != LogUser.None)
        {
            Debug.Log(pUser + ": " + string.Concat(pMsgs));
        }
    }

    public static void LogWarning(LogUser pUser, params object[] pMsgs)
    {
        if (pUser != LogUser.None)
        {
            Debug.LogWarning(pUser + ": " + string.Concat(pMsgs));
        }
    }

    public static void LogError(LogUser pUser, params object[] pMsgs)
    {
        if (pUser != LogUser.None)
        {
            Debug.LogError(pUser + ": " + string.Concat(pMsgs));
        }
    }
}
