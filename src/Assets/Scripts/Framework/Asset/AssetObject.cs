/*
 * Carries one path through download and load. StartDown opens a WWW request, and for prefabs
 * StartLoadAsync starts loading the named GameObject from the bundle. FinishLoadAsync then stores
 * the result in AssetCache by asset type and calls back each waiting AssetUser. A user added after
 * completion is notified at once. If the manager no longer lists this object as waiting, the
 * finished download is discarded instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class AssetObject
{
	public int assetGroup
	{
		get { return mAssetGroup;}
	}
	public string assetPath
	{
				get { return mAssetPath;}
	}
	private string mAssetPath;
	private int mAssetGroup;
	/// <summary>
	/// 一开始下载的资源 初始为null
	/// </summary>
	private WWW mAssetWWW;
	private AssetType mAssetType;
	private bool mIsFinishLoadAsync;

	/// <summary>
	/// 等待处理列表 [当AssetWWW下载完成时 ] 
	/// </summary>
	List<AssetUser> mAssetUserList;
	/// <summary>
	/// 资源异步加载 结束后 获得的请求对象
	/// </summary>
	AssetBundleRequest mAssetBundleRequest;

	public AssetObject(string pAssetPath)
	{
		mAssetWWW = null;
		mAssetPath = pAssetPath;
		mIsFinishLoadAsync = false;
		mAssetGroup = AssetGroup.Forever;
		mAssetUserList = new List<AssetUser> ();
		// The type, taken from the path, decides which cache call FinishLoadAsync makes and
		// whether a bundle gets unloaded.
		mAssetType = AssetDispose.GetAssetType (mAssetPath);
	}

	private bool AssetCanUse()
	{
		return (mAssetWWW != null) && (mAssetWWW.error == null);
	}

	public void AddAssetUser(AssetUser pAssetUser)
	{
		if (mIsFinishLoadAsync)
		{pAssetUser.NoticUserFinishLoad();}
		else
		{mAssetUserList.Add(pAssetUser);}
		// The group follows the latest user, so the last requester decides the cache group.
		SetAssetGroup(pAssetUser.assetGroup);
	}

	public void SetAssetGroup(int pAssetGroup)
	{
		mAssetGroup = pAssetGroup;
	}

	public WWW StartDown()
	{
	    string tPreFix = mAssetPath;
		// A path with no dot gets .unity3d appended, e.g. 'bg1' downloads 'bg1.unity3d'.
		if (!tPreFix.Contains (".")) 
		{
			tPreFix += ".unity3d";
		}
        mAssetWWW = new WWW (AssetDispose.GetFullAssetPath (tPreFix));
		return mAssetWWW;
	}
	public void StartLoadAsync()
	{
		// No request is made for a failed download or a non-prefab, and IsFinishLoadAsync then
		// reports true because the request stays null.
		if (!AssetCanUse())	
		{return;}
		if (mAssetType != AssetType.PREFAB)
		{return;}
		string tObjName = AssetDispose.GetAssetName (mAssetPath);
		if (AssetCache.GetInstance().InAssetCache(mAssetPath))
		{
			Debug.Log("asset has exit:"+mAssetPath);
		}
		mAssetBundleRequest =  mAssetWWW.assetBundle.LoadAsync(tObjName,typeof(GameObject));
	}
	public bool IsFinishLoadAsync()
	{
		if (mAssetBundleRequest == null)
			return true;
		return mAssetBundleRequest.isDone;
	}
	
	public AssetBundleRequest GetABRequest()
	{
		return mAssetBundleRequest;
	}



	/// <summary>
	/// 资源异步加载完成时调用，将异步加载的资源放入AssetCache.GetInstance()
	/// 以及通知每一个在等待该资源的资源User
	/// </summary>
	public void FinishLoadAsync()
	{
        if (!AssetManager.AssetInWaiting(this))
        {
            // An unwanted download unloads its bundle with true, which also destroys objects
            // loaded from it.
            if (AssetCanUse() && ((mAssetType == AssetType.PREFAB) || (mAssetType == AssetType.MAT) || (mAssetType == AssetType.AUDIO)))
            {
                mAssetWWW.assetBundle.Unload(true);
            }
            mAssetWWW = null;
            mAssetUserList = null;
            mAssetBundleRequest = null;
            return;
        }
		if (mAssetType == AssetType.TEXTURE) 
		{
			AssetCache.GetInstance().AddAssetObject(mAssetPath,mAssetWWW.texture,mAssetGroup);
		}
		else if(mAssetType == AssetType.AUDIO)
		{
			AssetCache.GetInstance().AddAssetObject(mAssetPath,mAssetWWW.assetBundle.mainAsset,mAssetGroup);
		}
		else if(mAssetType == AssetType.TEXT)
		{
			string tText;
			
			// A .csv file uses the WWW text as is. Other text goes through GetTextWithoutBOM on
			// the raw bytes.
			if(assetPath.EndsWith(".csv")) {
				tText = mAssetWWW.text;
			}else{
				tText = AssetDispose.GetTextWithoutBOM(mAssetWWW.bytes);
			}
			
			AssetCache.GetInstance().AddAssetText(mAssetPath,tText,mAssetGroup);

		}
        else if (mAssetType == AssetType.MAT)
		{
			AssetCache.GetInstance().AddAssetObject(mAssetPath, mAssetWWW.assetBundle.mainAsset as Material, mAssetGroup);
		}
		else if (mAssetBundleRequest != null)
		{
			// Other types are cached only when a bundle request exists, and StartLoadAsync creates
			// one just for prefabs.
			AssetCache.GetInstance().AddAssetObject(mAssetPath,mAssetBundleRequest.asset,mAssetGroup);
		}
		foreach (AssetUser tUser in mAssetUserList)
		{
			tUser.NoticUserFinishLoad();
		}
		mAssetUserList.Clear ();
		mIsFinishLoadAsync = true;
		// The waiting entry is removed after users are notified, so later requests find the cache
		// instead.
		AssetManager.RemoveWaitLoadAsset (mAssetPath);
		Release ();
	}
	public void Release()
	{
        try
        {
            if (mAssetWWW != null)
            {
                if ((mAssetType == AssetType.PREFAB) || (mAssetType == AssetType.MAT) || (mAssetType == AssetType.AUDIO))
                {
                    // Unload(false) frees the bundle data but keeps objects already loaded into
                    // the cache.
                    mAssetWWW.assetBundle.Unload(false);
                }
            }
			
        }
        finally
        {
			mAssetWWW = null;
			mAssetUserList = null;
			mAssetBundleRequest = null;
        }
		
	}
}
