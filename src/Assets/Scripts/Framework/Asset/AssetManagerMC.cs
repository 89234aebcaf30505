/*
 * Coordinates asynchronous loading. Each path being downloaded has one AssetObject in
 * mWaitLoadAssetDict, which collects every AssetUser that asks for it, so a path is queued to
 * AssetLoading only once. A path already in the cache is not queued: its group is updated and, for
 * single loads, the caller is notified at once. Batch loads register AssetObjects the same way but
 * hand the new ones to AssetLoading as a list with a progress callback. Unloading removes waiting
 * entries, so an AssetObject that finishes later finds it is no longer wanted, and then clears
 * AssetCache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


class AssetManagerMC
{
	/// <summary>
	/// 没有加载完成的资源列表
	/// </summary>
	Dictionary<string,AssetObject> mWaitLoadAssetDict;
	/// <summary>
	/// 真正加载资源的类
	/// </summary>
	AssetLoading mAssetLoading;

	/// <summary>
	/// 处于批量操作中的字典（key：路径，value：组ID）
	/// </summary>
	Dictionary<string,int> mBatchDict;

	public AssetManagerMC()
	{ 
	}
	#region (Init)
	/// <summary>
	/// 初始化
	/// </summary>
	public void Init()
	{
		// A null mBatchDict makes AddBatchAsync refuse entries until PrepareBatchAsync is called.
		mBatchDict = null;
		mWaitLoadAssetDict = new Dictionary<string, AssetObject>();
		// AssetLoading lives as a component on a new GameObject named AssetHeart.
		GameObject tObject = new GameObject ("AssetHeart");
		mAssetLoading = tObject.AddComponent<AssetLoading> ();
		mAssetLoading.Init ();
	}
	#endregion
	#region LoadAsync异步加载
	/// <summary>
	/// 异步加载一个游戏组件
	/// </summary>
	/// <param name='pAssetPath'>
	/// 资源的路径，可以由AssetStatic类里面的 Path_Project开始定位
	/// </param>
	/// <param name='pLoadCallBack'>
	/// 回调方法，在组件载入完成后 回调[参数类型LoadCallBack]此参数可以为null【目前回调函数 不是组件一异步成功 就出发，而是要等Update中处理完成】
	/// 本方法内 不建议运行其他异步加载方法，否则在同时回调组件时，会出现异常
	/// </param>
	/// <param name='pAssetGroup'>
	/// 组件的组，强烈建议大家给你的组件定义配置组，再这里作为参数传入，我们默认一些常用的组ID 如 表情(AssetGroup.CardHead)
	/// </param>
	/// <param name='pArgs'>
	/// 导致异步加载结束时 回调的动态参数
	/// </param>
	public AssetWaiting LoadAsync(System.Object pOwner,string pAssetPath, LoadCallBack pLoadCallBack,int pAssetGroup, params object[] pArgs)
	{
		if (string.IsNullOrEmpty(pAssetPath)) 
		{
			ToolLog.LogError(LogUser.All,"AssetPath is null");
		}
		
		// Only the owner's hash code is kept, 0 when there is no owner, so the user holds no
		// reference to the owner object.
		int tOwnerHasCode = pOwner != null ? pOwner.GetHashCode () : 0;
		AssetUser tAssetUser = new AssetUser (tOwnerHasCode, pAssetPath, pLoadCallBack, pAssetGroup, pArgs);
		return LoadAsync(tAssetUser,pArgs);
	}

	public AssetWaiting LoadAsync(AssetUser pAssetUser,params object[] pArgs)
	{
		if (pAssetUser == null) 
		{
			return null;
		}
		// The returned handle wraps the AssetUser so the caller can disable its callback before
		// loading finishes.
		AssetWaiting tAssetWaiting = new AssetWaiting (pAssetUser);

		string tAssetPath = pAssetUser.assetPath;
		if (AssetCache.GetInstance().InAssetCache(tAssetPath))
		{
			// A cached path moves to the new group, and the callback runs synchronously before
			// this method returns.
			AssetCache.GetInstance().ChangeAssetGroup(tAssetPath,pAssetUser.assetGroup);
			pAssetUser.NoticUserFinishLoad();
			return tAssetWaiting;
		}
		// A path that is already downloading gets one more user. Only a new path creates an
		// AssetObject and is queued.
		if (mWaitLoadAssetDict.ContainsKey(tAssetPath)) 
		{
			mWaitLoadAssetDict[tAssetPath].AddAssetUser(pAssetUser);
		}
		else
		{
			AssetObject tAssetObject = new AssetObject(tAssetPath);
			tAssetObject.AddAssetUser(pAssetUser);
			mWaitLoadAssetDict[tAssetPath] = tAssetObject;
			mAssetLoading.AddLoadAsset(tAssetObject, false);
		}
		return tAssetWaiting;
	}

    #endregion

    #region LoadBatchAsync 批量异步加载
    public void LoadBatchAsync(List<string> pPathList, int pAssetGroup, LoadBatchCallBack pLoadBatchCallBack, params object[] pArgs)
	{
		// An empty or null list reports progress 1 at once, so the callback still fires.
		if ((pPathList != null) && (pPathList.Count > 0)) 
		{
			List<AssetObject> tList = new List<AssetObject>();
			foreach (string tAssetPath in pPathList)
			{
				if (AssetCache.GetInstance().InAssetCache(tAssetPath))
				{
					AssetCache.GetInstance().ChangeAssetGroup(tAssetPath,pAssetGroup);
					continue;
				}
				if (mWaitLoadAssetDict.ContainsKey(tAssetPath))
				{
					// Paths already waiting only get their group changed and stay out of tList, so
					// the batch list holds only newly queued objects.
					mWaitLoadAssetDict[tAssetPath].SetAssetGroup(pAssetGroup);
				}
				else
				{
					AssetObject tAssetObject = new AssetObject(tAssetPath);
					tAssetObject.SetAssetGroup(pAssetGroup);
					mWaitLoadAssetDict[tAssetPath] = tAssetObject;
					tList.Add(tAssetObject);
				}
			}
			mAssetLoading.AddLoadBatch(pLoadBatchCallBack , tList, pArgs);
			return;
		}
		if (pLoadBatchCallBack != null) 
		{
			pLoadBatchCallBack(1, pArgs);
		}
	}
	public void PrepareBatchAsync()
	{
		mBatchDict = new Dictionary<string, int> ();
	}
	/// <summary>
	/// A repeated path overwrites the earlier entry and keeps the last group.
	/// </summary>
	public void AddBatchAsync(string pAssetPath,int pAssetGroup)
	{
		if (mBatchDict == null) 
		{
			Debug.LogError ("pless use function PrepareBatchAsync() first");
			return;
		}
		mBatchDict [pAssetPath] = pAssetGroup;
	}
	public void StartBatchAsync(LoadBatchCallBack pLoadBatchCallBack,params object[] pArgs)
	{
		// Without PrepareBatchAsync there is nothing to load, so completion 1 is reported at once.
		if (mBatchDict == null)
		{
			if (pLoadBatchCallBack != null)
			{
				pLoadBatchCallBack(1, pArgs);
			}
			return;
		}
		List<AssetObject> tList = new List<AssetObject>();
		foreach (KeyValuePair<string,int> tValue in mBatchDict)
		{
			string tAssetPath = tValue.Key;
			int tAssetGroup = tValue.Value;
			if (AssetCache.GetInstance().InAssetCache(tAssetPath))
			{
				AssetCache.GetInstance().ChangeAssetGroup(tAssetPath,tAssetGroup);
				continue;
			}
			if (mWaitLoadAssetDict.ContainsKey(tAssetPath))
			{
				mWaitLoadAssetDict[tAssetPath].SetAssetGroup(tAssetGroup);
			}
			else
			{
				AssetObject tAssetObject = new AssetObject(tAssetPath);
				tAssetObject.SetAssetGroup(tAssetGroup);
				mWaitLoadAssetDict[tAssetPath] = tAssetObject;
				tList.Add(tAssetObject);
			}
		}
		mAssetLoading.AddLoadBatch(pLoadBatchCallBack , tList, pArgs);
		// Resetting the dictionary ends the sequence, and the next batch needs PrepareBatchAsync
		// again.
		mBatchDict = null;
	}
	#endregion
		/// <summary>
		/// 卸载一个资源
		/// </summary>
		public void UnLoad(string pAssetPath)
		{
			// Removing the waiting entry makes AssetInWaiting false, so a download still in flight
			// discards its result when it finishes.
			if (mWaitLoadAssetDict.ContainsKey(pAssetPath))
			{
				mWaitLoadAssetDict.Remove(pAssetPath);
			}
			AssetCache.GetInstance().UnLoad(pAssetPath);
			Resources.UnloadUnusedAssets();
		}
		public void UnloadGroup(int pAssetGroup)
		{
			List<string> tList = new List<string> ();
			// Keys are gathered first because a Dictionary cannot have entries removed while it is
			// being enumerated.
			foreach (KeyValuePair<string,AssetObject> tValue in mWaitLoadAssetDict)
			{
				if (tValue.Value.assetGroup == pAssetGroup)
				{
					tList.Add(tValue.Key);
				}
			}
			foreach (string tItem in tList)
			{
				mWaitLoadAssetDict.Remove(tItem);
			}
			AssetCache.GetInstance().UnLoadGroup(pAssetGroup);
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
		public void RemoveWaitLoadAsset(string pAssetPath)
		{
			try 
			{
				if (!mWaitLoadAssetDict.ContainsKey(pAssetPath))
				{
					return;
				}
				AssetObject tAssetObject = mWaitLoadAssetDict[pAssetPath];
				mWaitLoadAssetDict.Remove(pAssetPath);
				if (tAssetObject != null) 
				{
					// Release drops the object's download and user list. Any exception is logged
					// here and not rethrown.
					tAssetObject.Release ();
				}
			} catch (Exception pEx) 
			{
				Debug.LogError("RemoveWaitLoadAsset of "+pAssetPath+", ex="+pEx);
			}

		}
		public bool AssetInWaiting(string pAssetPath)
		{
			return mWaitLoadAssetDict.ContainsKey(pAssetPath);
		}
		/// <summary>
		/// 该资源对象仍是其路径在等待的那一个（卸载后再次请求的是新的对象）
		/// </summary>
		public bool AssetInWaiting(AssetObject pAssetObject)
		{
			AssetObject tAssetObject;
			return mWaitLoadAssetDict.TryGetValue(pAssetObject.assetPath, out tAssetObject) && (tAssetObject == pAssetObject);
		}
		public void PringMsg()
		{
			// This uses GUILayout, so it must be called from OnGUI.
			GUILayout.Label ("WaitingLoadAssetCount = " + mWaitLoadAssetDict.Count);
		}
}
