/*
 * Static entry point to the asset system: a lazily created single instance owns one AssetManagerMC
 * and forwards async, batch, unload and waiting queries to it. Synchronous loading and lookup of
 * finished assets go straight to AssetCache. Results come back as AssetResout handles that hold a
 * path and a group, and callers read the cached object through them. Batch loading takes either a
 * full path list or the PrepareBatchAsync, AddBatchAsync, StartBatchAsync calls, which must come
 * in that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
///  Unity中本地化资源管理方案提供接口类，给出允许查询和释放关联到一个游戏对象的资源
/// </summary>
public class AssetManager
{
	static AssetManager mInstance = null;
	AssetManagerMC mAssetManagerMC;

	public AssetManager ()
	{
	}
	#region 外部接口
	public static AssetWaiting LoadAsync(System.Object pOwner, string pAssetPath, LoadCallBack pLoadCallBack,int pAssetGroup, params object[] pArgs)
	{
		return GetInstance().mAssetManagerMC.LoadAsync(pOwner, pAssetPath, pLoadCallBack, pAssetGroup, pArgs);
	}
    public static void LoadBatchAsync(List<string> pPathList, int pAssetGroup, LoadBatchCallBack pLoadBatchCallBack, params object[] pArgs)
	{
		GetInstance().mAssetManagerMC.LoadBatchAsync(pPathList, pAssetGroup, pLoadBatchCallBack , pArgs);
	}
	public static void PrepareBatchAsync()
	{
		GetInstance().mAssetManagerMC.PrepareBatchAsync();
	}
	public static void AddBatchAsync(string pAssetPath,int pAssetGroup)
	{
		GetInstance().mAssetManagerMC.AddBatchAsync(pAssetPath, pAssetGroup);
	}
	public static void StartBatchAsync(LoadBatchCallBack pLoadBatchCallBack,params object[] pArgs)
	{
		GetInstance().mAssetManagerMC.StartBatchAsync(pLoadBatchCallBack, pArgs);
	}
	public static void UnLoad(string pAssetPath)
	{
		GetInstance().mAssetManagerMC.UnLoad(pAssetPath);
		// LoadRightNow caches under the path returned by GetNoSuffixPath, so that form is unloaded
		// too when it differs from the given path.
		string tSamePath = AssetDispose.GetNoSuffixPath (pAssetPath);
		if (!tSamePath.Equals (pAssetPath))
		{
			GetInstance().mAssetManagerMC.UnLoad(tSamePath);
		}
	}
	public static AssetResout LoadRightNow(string pAssetPath,int pAssetGroup = AssetGroup.AutoFree)
	{
		string tNowAssetPath = AssetDispose.GetNoSuffixPath (pAssetPath);
		AssetResout tAssetResout = new AssetResout (tNowAssetPath,pAssetGroup);
		if (!AssetCache.GetInstance().InAssetCache(tNowAssetPath))
		{
			// Resources.Load runs only on a cache miss. On a hit nothing is loaded, and the cached
			// entry keeps its existing group.
			UnityEngine.Object tObject = Resources.Load(tNowAssetPath);
			AssetCache.GetInstance().AddAssetObject(tNowAssetPath,tObject,pAssetGroup);
		}
		return tAssetResout;
	}
	public static AssetResout GetFinishLoadAsset(string pAssetPath)
	{
		// A path not cached as given falls back to its suffix-free form, which matches how
		// LoadRightNow stores entries.
		if (!AssetCache.GetInstance().InAssetCache(pAssetPath))
		{
			pAssetPath = AssetDispose.GetNoSuffixPath (pAssetPath);
		}
		int tAssetGroup = AssetCache.GetInstance().GetAssetGroup(pAssetPath);
		return new AssetResout (pAssetPath,tAssetGroup);
	}
	public static void UnloadGroup(int pAssetGroup)
	{
		GetInstance().mAssetManagerMC.UnloadGroup(pAssetGroup);
	}
	public static void UnloadAllNotUserAsset()
	{
		GetInstance().mAssetManagerMC.UnloadGroup(AssetGroup.AutoFree);
	}

	public static void RemoveWaitLoadAsset(string pAssetPath)
	{
		GetInstance().mAssetManagerMC.RemoveWaitLoadAsset(pAssetPath);
	}
	public static bool AssetInWaiting(string pAssetPath)
	{
		return GetInstance().mAssetManagerMC.AssetInWaiting(pAssetPath);
	}
	public static bool AssetInWaiting(AssetObject pAssetObject)
	{
		return GetInstance().mAssetManagerMC.AssetInWaiting(pAssetObject);
	}
	public static void PringMsg()
	{
		GetInstance().mAssetManagerMC.PringMsg ();
	}

	/// <summary>
	/// The first call creates and initialises the instance, and Init builds the AssetManagerMC with
	/// its loader GameObject.
	/// </summary>
	private static AssetManager GetInstance()
	{
		if (mInstance == null) 
		{
			mInstance = new AssetManager();
			mInstance.Init();
		}
		return mInstance;
	}
	#endregion
	private void Init()
	{
		mAssetManagerMC = new AssetManagerMC ();
		mAssetManagerMC.Init ();
	}
}
