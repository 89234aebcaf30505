using UnityEngine;

public class ManagerBase
// 管理类
{
    
    public ManagerBase()
    // 构造函数
    {
    }

    /// <summary>
    /// Base Init and Release do nothing; overrides need not call base.
    /// </summary>
    public virtual void Init()
    // 初始化
    {
    }

    public virtual void Release()
    // 释放
    {
    }
}
