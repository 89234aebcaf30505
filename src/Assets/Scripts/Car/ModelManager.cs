/*
 * The static lookups depend on a constructed instance having filled the shared Model table first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModelManager {
	static Dictionary<int , Model> mDic;

	public ModelManager() {
		mDic = CsvTable<Model>.GetTable();
	}

	public static string GetAssetPath(int modelID) {
		return mDic[modelID].AssetPath;
	}

	public static Model GetModel(int modelID) {
		return mDic[modelID];
	}
}
