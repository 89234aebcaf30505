/*
 * Handle returned to callers. It holds only a path and a group, and every getter reads AssetCache
 * by that path, so each result depends on what the cache holds at call time.
 */
using System;
using UnityEngine;

public class AssetResout
{
	public string assetPath;
	public int assetGroup;
	public AssetResout (string pAssetPath , int pAssetGroup)
	{
		assetPath = pAssetPath;
		assetGroup = pAssetGroup;
	}
	
	public GameObject CreateGameObject()
	{
		return AssetCache.GetInstance().CreateGameObject(assetPath);
	}
	public T GetObject<T>() where T : UnityEngine.Object
	{
        return AssetCache.GetInstance().GetObject<T>(assetPath);
	}
	
	public Texture GetTexture()
	{
		return AssetCache.GetInstance().GetTexture(assetPath);
	}
	
	public AudioClip GetAudioClip()
	{
		return AssetCache.GetInstance().GetAudioClip(assetPath);
	}
	
	public string GetText()
	{
		return AssetCache.GetInstance().GetText(assetPath);
	}
}
