/*
 * One caller's request for a path, holding its group, owner hash, callback and extra args.
 * NoticUserFinishLoad calls back at most once because it disables the user afterwards. UnEnable,
 * also reachable through AssetWaiting, drops the callback so a later finish does nothing.
 */
using UnityEngine;


public class AssetUser
{
	public string assetPath
	{
		get{ return mAssetPath;}
	}
	public int assetGroup
	{
		get{ return mAssetGroup;}
	}
	public int ownerHasCode
	{
		get{ return mOwnerHasCode;}
	}
	private bool mEnable;
	private int mAssetGroup;
	private int mOwnerHasCode;
	private string mAssetPath;
	private object[] mArgs;
	private LoadCallBack mLoadCallBack;
	
	public AssetUser (int pOwnerHasCode , string pAssetPath, LoadCallBack pLoadCallBack, int pAssetGroup, params object[] pArgs)
	{
		mEnable = true;
		mArgs = pArgs;
		mAssetPath = pAssetPath;
		mAssetGroup = pAssetGroup;
		mOwnerHasCode = pOwnerHasCode;
		mLoadCallBack  = pLoadCallBack;
	}
	public void UnEnable()
	{
		mEnable = false;
		mArgs = null;
		mLoadCallBack = null;
	}
	
	public void NoticUserFinishLoad()
	{
		if (!mEnable || mLoadCallBack == null) 
		{
			return;
		}
		AssetResout tResout = new AssetResout (mAssetPath,mAssetGroup);
		mLoadCallBack(tResout, mArgs);
		UnEnable ();
	}
}
