/*
 * Queues asset loads and runs them in coroutines, either as single assets or as batches that
 * report progress. Each kind has its own queue and coroutine, but the two flags keep only one
 * coroutine running; when one drains its queue, it starts the other if that has work. Init must
 * run before anything is queued, since it creates both lists. Every asset goes through the same
 * steps: skip it if CanLoad says so, download through StartDown's WWW, start the async load, poll
 * until it finishes, then call FinishLoadAsync.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 资源加载
/// </summary>
public class AssetLoading : MonoBehaviour
{

    /// <summary>
    /// 是否在加载
    /// </summary>
    private bool mInLoading = false;

    /// <summary>
    /// 是否在批量加载
    /// </summary>
    private bool mInLoadingBatch = false;

    /// <summary>
    /// 待加载资源
    /// </summary>
    private List<AssetObject> mWaitingLoadList;

    /// <summary>
    /// 待批量加载列表
    /// </summary>
    private List<LoadBatchData> mWaitingBatchList;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        mWaitingLoadList = new List<AssetObject>();
        mWaitingBatchList = new List<LoadBatchData>();
    }

    /// <summary>
    /// 添加单个资源
    /// </summary>
    public void AddLoadAsset(AssetObject pAssetObject, bool pLoadFirst = false)
    {
        // With pLoadFirst the asset goes to the front of the queue. If DoLoadAsset is already
        // running, the same loop picks it up, because no second coroutine is started.
        if (!pLoadFirst)
        {
            mWaitingLoadList.Add(pAssetObject);
        }
        else
        {
            mWaitingLoadList.Insert(0, pAssetObject);
        }
        TryStartLoadAsset();
    }

    /// <summary>
    /// 添加批量加载
    /// </summary>
    public void AddLoadBatch(LoadBatchCallBack pLoadBatchCallBack, List<AssetObject> pWaitingLoadList, object[] pArgs)
    {
        // The batch keeps a reference to the caller's list, and DoLoadBatch removes items from it
        // as it goes, so that list ends up empty.
        LoadBatchData vLoadBatchData = new LoadBatchData(pLoadBatchCallBack, pWaitingLoadList, pArgs);
        mWaitingBatchList.Add(vLoadBatchData);
        TryStartLoadBatch();
    }

    /// <summary>
    /// 尝试启动加载协议
    /// </summary>
    private void TryStartLoadAsset()
    {
        if (mWaitingLoadList.Count <= 0)
        {
            return;
        }
        // A single-asset run doesn't start while a batch is loading; DoLoadBatch starts it once
        // the batch queue is empty.
        if (!mInLoading && !mInLoadingBatch)
        {
            StartCoroutine("DoLoadAsset");
        }
    }

    /// <summary>
    /// 尝试启动异步加载
    /// </summary>
    private void TryStartLoadBatch()
    {
        if (mWaitingBatchList.Count <= 0)
        {
            return;
        }
        if (!mInLoadingBatch && !mInLoading)
        {
            StartCoroutine("DoLoadBatch");
        }
    }

    /// <summary>
    /// 具体加载操作
    /// </summary>
    private IEnumerator DoLoadAsset()
    {
        // The flag is set before the first yield. Unity runs a coroutine up to its first yield
        // inside StartCoroutine, so a call made right afterwards already sees the flag set.
        mInLoading = true;
        while (mWaitingLoadList.Count > 0)
        {
            AssetObject _assetObject = mWaitingLoadList[0];
            mWaitingLoadList.RemoveAt(0);
            if (!CanLoad(_assetObject.assetPath))
            {
                continue;
            }
            //开始下载资源
            WWW _assetWWW = _assetObject.StartDown();

            yield return _assetWWW;

            // A failed download is only logged; the async load still starts and finishes for that
            // asset.
            if (_assetWWW.error != null)
            {
                Debug.LogWarning("can not load asset:" + _assetObject.assetPath);
            }
            //开始加载资源
            _assetObject.StartLoadAsync();

            while (!_assetObject.IsFinishLoadAsync())
            { 
                yield return null;
            }
            //完成加载资源
            _assetObject.FinishLoadAsync();
        }

        mInLoading = false;

        // 尝试继续下一个批量加载
        this.TryStartLoadBatch();
    }

    /// <summary>
    /// 具体的异步加载操作
    /// </summary>
    private IEnumerator DoLoadBatch()
    {
        mInLoadingBatch = true; 
        while (mWaitingBatchList.Count > 0)
        {
            LoadBatchData _loadBatchData = mWaitingBatchList[0];
            mWaitingBatchList.RemoveAt(0);
            int _index = 0;
            // Holding the count as a float makes the progress division fractional: with 4 assets
            // the callback gets 0.25, 0.5, 0.75 and 1. An empty batch reports 1 at once.
            float _maxCount = _loadBatchData.waitingLoadList.Count;
            if (_loadBatchData.waitingLoadList.Count <= 0)
            { 
                _loadBatchData.NoticeCallBack(1f);
            }
            while (_loadBatchData.waitingLoadList.Count > 0)
            {
                _index ++;

                AssetObject _assetObject = _loadBatchData.waitingLoadList[0];
                _loadBatchData.waitingLoadList.RemoveAt(0);
                    
                //不需要加载，通知进度后继续下一个
                if (!CanLoad(_assetObject.assetPath))
                {
                    // A skipped asset still advances the index, so progress still reaches 1 on the
                    // last item.
                    _loadBatchData.NoticeCallBack(_index / _maxCount);
                    continue;
                }
                //开始下载资源
                WWW _assetWWW = _assetObject.StartDown();
                yield return _assetWWW;

                if (_assetWWW.error != null)
                {
                    Debug.LogWarning("can not load asset:" + _assetObject.assetPath);
                }
                //开始加载资源
                _assetObject.StartLoadAsync();

                while (!_assetObject.IsFinishLoadAsync())
                {
                    yield return null;
                }
                //结束加载资源
                _assetObject.FinishLoadAsync();

                //通知回调
                _loadBatchData.NoticeCallBack(_index / _maxCount);
            }
        }
        mInLoadingBatch = false;

        //尝试下一个加载异步批量
        this.TryStartLoadAsset();
    }

    /// <summary>
    /// 能否加载资源
    /// </summary>
    private bool CanLoad(string pAssetPath)
    {
        // An asset is fetched only while AssetManager still lists its path as waiting and
        // AssetCache doesn't already hold it. Otherwise both loops pass over it without
        // downloading.
        if (!AssetManager.AssetInWaiting(pAssetPath))
        {
            return false;
        }
        if (AssetCache.GetInstance().InAssetCache(pAssetPath))
        {
            return false;
        }
        return true;
    }
}
