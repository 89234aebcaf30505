/*
 * Defines the names for the invisible marker cubes, plus a helper that walks a SceneElement tree
 * depth first and adds each distinct, non-empty prefab path to the given list; SceneObject uses it
 * to gather every asset a road needs before batch loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneConst
{
    public const string RoadMiddle = "RoadMiddle";
    public const string EnterTurn = "EnterTurn";
    public const string LevelTurn = "LevelTurn";
    public const string Roadway = "Roadway";
    public const string RoadLink = "RoadLink";
    public const string RoadPoint = "RoadPoint";
    public const string LeftSide = "LeftSide";
    public const string RightSide = "RightSide";
    public const string RoadSide = "RoadSide";
}

public class SceneDispose
{
	public static void GetAllAssetPaths(SceneElement pElement, ref List<string> pAssetPathList)
	{
        string assetPath = PrefabData.Instance.GetPrefabPath(pElement.pfn);
        if (!string.IsNullOrEmpty(assetPath) && !pAssetPathList.Contains(assetPath))
        {
            pAssetPathList.Add(assetPath);
        }

		for(int i = 0; i < pElement.cl.Count; i++)
		{
			GetAllAssetPaths(pElement.cl[i], ref pAssetPathList);
		}
	}
}
