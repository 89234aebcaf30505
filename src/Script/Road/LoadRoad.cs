/*
 * Builds road segments one at a time from queued RoadItem data under a shared RoadRoot object.
 * AddLoadRoad queues a road with its anchor transform. DoLoadRoad and FinishOneLoadAsset then call
 * each other until the queue is empty, building for each road a holder object, its invisible
 * marker cubes and its tree of scene elements. FinishLoadRoad then fires the first-load callback
 * once. Element assets are fetched as already loaded from AssetManager, so they must be
 * batch-loaded before roads are queued, and Release sets a flag that stops later element creation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Signature of the one-shot callback run when the road queue first drains.
/// </summary>
public delegate void OnFinishFirstLoad();

/// <summary>
/// 动态加载道路
/// </summary>
public class LoadRoad
{
    /// <summary>
    /// True while DoLoadRoad is draining the queue; AddLoadRoad starts a drain only when it is
    /// false.
    /// </summary>
    private bool m_InLoading;

    /// <summary>
    /// Only the very first road built skips the RoadMiddle cube; the flag is cleared right after
    /// that road's marker cubes are made.
    /// </summary>
    private bool m_FirstRoad = true;
    private GameObject m_RoadRoot;

    private GameObject m_CurGameObject;
    private SceneElement m_CurSceneElement;
    private WaitLoadRoad m_CurWaitRoad;

    private List<SceneElement> m_CurSelectElementList;

    private List<WaitLoadRoad> m_WaitRoadList;
    /// <summary>
    /// Built road holders in creation order; index 0 is the oldest, which AddLoadRoad destroys when
    /// asked to delete.
    /// </summary>
    private List<GameObject> m_RoadObjectList;

    private Dictionary<string, Material> m_MaterialDict;

    /// <summary>
    /// Set by Release; the creation paths check it and return.
    /// </summary>
    private bool m_HasRelease;

    /// <summary>
    /// 完成Load第1条road
    /// </summary>
    private OnFinishFirstLoad mOnFinishFirstLoad;

    public LoadRoad(OnFinishFirstLoad pOnFinishFirstLoad)
    {
        m_WaitRoadList = new List<WaitLoadRoad>();
        m_RoadObjectList = new List<GameObject>();
        m_MaterialDict = new Dictionary<string, Material>();
        m_RoadRoot = new GameObject("RoadRoot");
        mOnFinishFirstLoad = pOnFinishFirstLoad;
    }

    /// <summary>
    /// Layer index looked up by name once; NameToLayer gives -1 when the layer is not defined.
    /// </summary>
    private static int m_LookAtLayer = LayerMask.NameToLayer("LookAt");

    private void FinishLoadRoad()
    {
        m_InLoading = false;

        if (mOnFinishFirstLoad != null)
        {
            // Nulled after the call, so the callback fires only on the first drain.
            mOnFinishFirstLoad();
            mOnFinishFirstLoad = null;
        }
    }

    public void AddLoadRoad(RoadItem pRoadItem, Transform pRoadPoint, bool pDeleteOldRoad, int pSkyboxId)
    {
        // Keeps a sliding window of roads: the oldest holder and all its children are destroyed
        // before the new road is queued.
        if (pDeleteOldRoad && m_RoadObjectList.Count > 0)
        {
            GameObject gameObject = m_RoadObjectList[0];
            GameObject.DestroyObject(gameObject);
            m_RoadObjectList.RemoveAt(0);
        }

        WaitLoadRoad waitLoadRoad = new WaitLoadRoad(pRoadItem, pRoadPoint, pSkyboxId);
        m_WaitRoadList.Add(waitLoadRoad);
        if (!m_InLoading)
        {
            // Not loading, so the queue is drained at once, and the new road is built before
            // AddLoadRoad returns.
            DoLoadRoad();
        }
        else if (pDeleteOldRoad && m_WaitRoadList.Count >= 2)
        {
            Debug.LogError("Road in wait loadItem count is 2, try to load again");
            // Removing before adding leaves at most one pending CheckLoadRoad registration from
            // this path.
            TimeManager.RemoveTimeBack(CheckLoadRoad);
            TimeManager.AddTimeBack(CheckLoadRoad, 0f, 5f, 1);
        }
    }

    private void CheckLoadRoad(params object[] pArgs)
    {
        if (m_WaitRoadList.Count <= 0) { return; }
        DoLoadRoad();
    }

    private void DoLoadRoad()
    {
        if (m_WaitRoadList.Count <= 0)
        {
            FinishLoadRoad();
            return;
        }

        // Example: with two roads queued, this builds the first, FinishOneLoadAsset re-enters here
        // for the second, and the third entry finds the queue empty and finishes.
        m_InLoading = true;
        m_CurWaitRoad = m_WaitRoadList[0];
        m_WaitRoadList.RemoveAt(0);

        m_CurGameObject = new GameObject(m_CurWaitRoad.roadItem.ser.pfn);
        m_CurGameObject.transform.parent = m_RoadRoot.transform;
        m_RoadObjectList.Add(m_CurGameObject);
        // The holder is stretched along X by the road's px factor, which also scales every child
        // cube and element.
        m_CurGameObject.transform.localScale = new Vector3(m_CurWaitRoad.roadItem.px, 1, 1);
        m_CurGameObject.transform.position = m_CurWaitRoad.roadPoint.position;
        m_CurGameObject.transform.rotation = m_CurWaitRoad.roadPoint.rotation;

        // Marker cubes come after the holder is placed, since CreateCube parents them to
        // m_CurGameObject.
        CreateOrthers();

        m_FirstRoad = false;

        for (int i = 0; i < m_CurWaitRoad.roadItem.ser.cl.Count; i++)
        {
            CreateOneElement(m_CurWaitRoad.roadItem.ser.cl[i], m_CurGameObject.transform);
        }

        FinishOneLoadAsset();
    }

    private void CreateOrthers()
    {
        // rm becomes an invisible RoadMiddle cube; a positive skyboxId is attached to it as
        // ObjectData.objectId, while zero or less attaches nothing.
        if (!m_FirstRoad)
        {
            GameObject roadWay = CreateCube(m_CurWaitRoad.roadItem.rm, SceneConst.RoadMiddle);
            int id = m_CurWaitRoad.skyboxId;
            if (id > 0)
            {
                ObjectData objectData = roadWay.AddComponent<ObjectData>();
                objectData.objectId = id;
            }
        }

        // A null et makes CreateCube return null, so SceneSet with the drift flag and road type is
        // added only when the enter-turn element exists.
        GameObject enterObj = CreateCube(m_CurWaitRoad.roadItem.et, SceneConst.EnterTurn);
        if (null != enterObj)
        {
            SceneSet sceneSet = enterObj.AddComponent<SceneSet>();
            sceneSet.canDrift = m_CurWaitRoad.roadItem.cd;
            sceneSet.roadType = m_CurWaitRoad.roadItem.rT;
        }
        CreateCube(m_CurWaitRoad.roadItem.lt, SceneConst.LevelTurn);
    }

    private GameObject CreateCube(SceneElement pSceneElement, string ObjectName)
    {
        if (pSceneElement == null) { return null; }

        // The primitive keeps its collider and only its renderer is turned off, so each cube is an
        // invisible volume placed by the element's local transform.
        GameObject gameObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
        gameObject.name = ObjectName;
        gameObject.transform.parent = m_CurGameObject.transform;
        gameObject.transform.localPosition = pSceneElement.GetPosition();
        gameObject.transform.localScale = pSceneElement.GetScale();
        gameObject.transform.localRotation = Quaternion.Euler(pSceneElement.GetEulerAngles());
        gameObject.renderer.enabled = false;
        return gameObject;
    }

    private void FinishLoadAsset(float pProgress, params object[] pArgs)
    {
        if (pProgress < 1 || m_HasRelease)
        {
            return;
        }

        for (int i = 0; i < m_CurWaitRoad.roadItem.ser.cl.Count; i++)
        {
            CreateOneElement(m_CurWaitRoad.roadItem.ser.cl[i], m_CurGameObject.transform);
        }

        FinishOneLoadAsset();
    }

    public void FinishOneLoadAsset()
    {
        if (m_HasRelease)
        {
            return;
        }
        // Turning the holder off and on runs OnDisable and OnEnable on it and its children once
        // they are all built.
        m_CurGameObject.SetActive(false);
        m_CurGameObject.SetActive(true);
        DoLoadRoad();
    }

    public void CreateOneElement(SceneElement pElement, Transform pParent)
    {
        if (m_HasRelease)
        {
            return;
        }

        // ap of 0 means the element is always created; any other value is a chance out of 100,
        // e.g. ap 25 creates it only when ToolMath.InProb(25, 100) passes, and a skipped element
        // skips its whole subtree.
        if (pElement.ap != 0 && !ToolMath.InProb(pElement.ap, 100))
        {
            return;
        }

        GameObject gameObject = null;
        // GetPrefabItem never returns null; unknown names give an item with a null path and layer
        // 0.
        PrefabItem PrefabItem = PrefabData.Instance.GetPrefabItem(pElement.pfn);

        if (string.IsNullOrEmpty(PrefabItem.path))
        {
            // With no asset path, an empty placeholder named after the element still carries the
            // transform for its children.
            gameObject = new GameObject(pElement.pfn);
        }
        else
        {
            // Expects the asset to be loaded already, which SceneObject arranges by batch-loading
            // every path before it queues roads.
            AssetResout assetResout = AssetManager.GetFinishLoadAsset(PrefabItem.path);
            gameObject = assetResout.CreateGameObject();
        }

        if (gameObject == null) { return; }

        gameObject.transform.parent = pParent;
        gameObject.transform.localScale = pElement.GetScale();
        gameObject.transform.localPosition = pElement.GetPosition();
        gameObject.transform.localRotation = Quaternion.Euler(pElement.GetEulerAngles());

        // Objects whose names start with CG, in any letter case, are registered as CG points.
        if (gameObject.name.ToUpper().StartsWith("CG"))
        {
            CgPoint.AddPoint(gameObject.transform);
        }

        // Only in Level mode do objects on the LookAt layer get LookCameraHor.
        if (loadGKType == GKType.Level && PrefabItem.layer == m_LookAtLayer)
        {
            gameObject.AddComponent<LookCameraHor>();
        }

        // Children recurse with this object as their parent; cl is iterated without a null check,
        // so each element needs a list, even an empty one.
        for (int i = 0; i < pElement.cl.Count; i++)
        {
            CreateOneElement(pElement.cl[i], gameObject.transform);
        }
    }

    /// <summary>
    /// Set by SceneObject before it constructs LoadRoad, and shared by all instances.
    /// </summary>
    public static GKType loadGKType;


    public void Release()
    {
        m_HasRelease = true;

        if (m_RoadRoot != null)
        {
            // Destroying the root also destroys every road holder, since each one is its child.
            GameObject.DestroyObject(m_RoadRoot);
        }

        m_RoadObjectList.Clear();
        m_MaterialDict.Clear();
    }

    public bool LoadCanNotice;
}
