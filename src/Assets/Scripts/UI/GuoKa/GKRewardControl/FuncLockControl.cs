using System.Collections.Generic;

/// <summary>
/// 功能锁: 通过关卡解锁功能(FuncLockType),记录在CarSave.unlockedFuncs
/// </summary>
public class FuncLockControl
{
    public static readonly FuncLockControl instance = new FuncLockControl();

    private List<int> m_UnlockedFuncs;

    /// <summary>
    /// 读取存档中已解锁的功能
    /// </summary>
    public void OnLoad()
    {
        m_UnlockedFuncs = Save.GetCarData().unlockedFuncs;
    }

    public bool IsUnlocked(FuncLockType pType)
    {
        return m_UnlockedFuncs.Contains((int)pType);
    }

    /// <summary>
    /// 解锁功能(关卡的UnlockFuncs)
    /// </summary>
    public void Unlock(int pFuncId)
    {
        if (!m_UnlockedFuncs.Contains(pFuncId))
        {
            m_UnlockedFuncs.Add(pFuncId);
        }
    }
}
