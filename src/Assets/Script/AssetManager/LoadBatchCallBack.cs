/*
 * Declares the progress callback for batch loads, plus the record that pairs the callback with the
 * list still to load and the extra arguments passed back on each report.
 */
using System.Collections.Generic;

/// <summary>
/// 批量加载回调
/// </summary>
public delegate void LoadBatchCallBack(float pProgress, params object[] pArgs);

public class LoadBatchData
{
    public LoadBatchData(LoadBatchCallBack pLoadBatchCallBack, List<AssetObject> pWaitingLoadList, object[] pArgs)
    {
        this.mArgs = pArgs;
        this.loadBatchCallBack = pLoadBatchCallBack;
        this.waitingLoadList = pWaitingLoadList;
    }
    /// <summary>
    /// 额外参数
    /// </summary>
    public object[] mArgs;
    /// <summary>
    /// 批量回调
    /// </summary>
    public LoadBatchCallBack loadBatchCallBack;
    /// <summary>
    /// 待批量加载的列表
    /// </summary>
    public List<AssetObject> waitingLoadList;

    /// <summary>
    /// Does nothing when no callback was given; otherwise it passes the stored arguments as the
    /// params array.
    /// </summary>
    public void NoticeCallBack(float pProgress)
    {
        if (this.loadBatchCallBack == null)
        {
            return;
        }
        this.loadBatchCallBack(pProgress, mArgs);
    }
}
