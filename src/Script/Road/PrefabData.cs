/*
 * Holds prefab lookup data and the serialized road format. PrefabData maps prefab names to a path
 * and layer read from a JSON text asset. SceneElement stores position, scale and Euler angles as
 * three-float lists plus a child list, forming the tree that LoadRoad instantiates. RoadItem
 * groups the marker elements, scene tree and line points of one road.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabData
{
    private Dictionary<string, PrefabItem> m_PrefabDict = new Dictionary<string, PrefabItem>();

    public static readonly PrefabData Instance = new PrefabData();

    /// <summary>
    /// Replaces the whole dictionary and must run before any lookup, as SceneManager.Init does.
    /// </summary>
    public void SetPrefabDict()
    {
        string fullPath = "Scene/SceneData/PrefabData.data";
        string dataText = AssetCache.GetInstance().GetText(fullPath);

        m_PrefabDict = JsonManager.StringToObject<Dictionary<string, PrefabItem>>(dataText);
    }

    public string GetPrefabPath(string pPrefabName)
    {
        // Unknown names yield the default item's path, which is null, so callers test the result
        // with IsNullOrEmpty.
        if (string.IsNullOrEmpty(pPrefabName)) { return string.Empty; }
        var prefabItem = GetPrefabItem(pPrefabName);
        return prefabItem != null ? prefabItem.path : string.Empty;
    }

    public PrefabItem GetPrefabItem(string pPrefabName)
    {
        // Never returns null: empty or unknown names give a fresh item with layer 0 and a null
        // path, which LoadRoad turns into a bare GameObject.
        if (string.IsNullOrEmpty(pPrefabName)) { return new PrefabItem(); }

        PrefabItem prefabItem = null;
        m_PrefabDict.TryGetValue(pPrefabName, out prefabItem);
        if (prefabItem == null)
        {
            prefabItem = new PrefabItem();
        }

        return prefabItem;
    }
}

/// <summary>
/// 单个道路中的单个元素
/// </summary>
public class SceneElement
{
    public string pfn;		// name or path
    public List<float> pl;	// Position 
    public List<float> sl;	// Scale
    public List<float> al;	// Euler Angles
    public List<SceneElement> cl;	// Structure

    public int ap;          // 刷新几率

    public SceneElement()
    { }

    public void Init()
    {
        cl = new List<SceneElement>();
    }

    public Vector3 GetPosition()
    {
        return ToVector3(pl);
    }

    /// <summary>
    /// Each component passes through ToolMath.ToMinFloat before it is stored.
    /// </summary>
    public void SetPosition(Vector3 pPosition)
    {
        pl = new List<float>()
        {
            ToolMath.ToMinFloat(pPosition.x),
            ToolMath.ToMinFloat(pPosition.y),
            ToolMath.ToMinFloat(pPosition.z)
        };
    }

    public Vector3 GetScale()
    {
        return ToVector3(sl);
    }

    public void SetScale(Vector3 pPosition)
    {
        sl = new List<float>()
        {
            ToolMath.ToMinFloat(pPosition.x),
            ToolMath.ToMinFloat(pPosition.y),
            ToolMath.ToMinFloat(pPosition.z)
        };
    }

    public Vector3 GetEulerAngles()
    {
        return ToVector3(al);
    }

    public void SetEulerAngles(Vector3 pPosition)
    {
        al = new List<float>()
        {
            ToolMath.ToMinFloat(pPosition.x),
            ToolMath.ToMinFloat(pPosition.y),
            ToolMath.ToMinFloat(pPosition.z)
        };
    }

    private Vector3 ToVector3(List<float> pList)
    {
        // A missing list reads as zero, which for sl means zero scale; a list shorter than three
        // throws on indexing.
        if (pList == null)
        {
            return new Vector3(0, 0, 0);
        }

        return new Vector3(pList[0], pList[1], pList[2]);
    }
}

public class LinePointData
{
    public List<float[]> linePointList;

    public void Init()
    {
        linePointList = new List<float[]>();
    }

    /// <summary>
    /// Stores x and z only, with y flattened to 0.
    /// </summary>
    public void AddVector3(Vector3 pVector3)
    {
        float[] floats = new float[]{
            pVector3.x,
            0,
            pVector3.z
        };

        linePointList.Add(floats);
    }

}
public class RoadItem
{
    public bool cd;                 //canDrift
    public RoadType rT;				//roadType
    public SceneElement et;			//enter turn
    public SceneElement lt;			//Level turn
    public SceneElement rl;			//roadLink
    public SceneElement rm;			//roadway
    public SceneElement ser;		//sceneElement

    public LinePointData lpd;		//linePointData
    public float rLen;              //路段长度，只用来记录路段长度，实际长度需要计算line

    public float px;                //X方向缩放比例

    /// <summary>
    /// Creates only the line point holder; the SceneElement fields stay null.
    /// </summary>
    public void Init()
    {
        lpd = new LinePointData();
        lpd.Init();
    }


}

public class PrefabItem
{
    public int layer;
    public string path;
}
