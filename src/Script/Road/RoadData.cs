/*
 * Loads road definitions keyed by road name from a JSON text asset; SetRoadDataDict must run
 * before any lookup, and GetRoadItem logs and returns null for unknown names.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadData
{
	public Dictionary<string, RoadItem> m_RoadItemDict;

	public static readonly RoadData Instance = new RoadData();

	public void SetRoadDataDict()
	{
        string fullPath = "Scene/SceneData/RoadData.data";
        string dataText = AssetCache.GetInstance().GetText(fullPath);

        m_RoadItemDict = JsonManager.StringToObject<Dictionary<string, RoadItem>>(dataText);
	}
	
	public RoadItem GetRoadItem(string pRoadItemName)
	{
		RoadItem roadItem = null;
		
		if(!m_RoadItemDict.TryGetValue(pRoadItemName, out roadItem))
		{
			Debug.LogError("can not find roadItem of " + pRoadItemName);
		}
		
		return roadItem;
	}
}
