/*
 * Spawns props along a road that loads in segments, with one object group per segment. On Start it
 * resets the shared PropDispose dictionaries and subscribes to events. The three info events build
 * the normal, pile and fixed spawners, and each LoadRoad event numbers the new segment, records
 * its cumulative length, creates its group and fills it. BirthPropGroup reads all three spawners,
 * so their info events must arrive before the first LoadRoad. Release returns everything to the
 * start state.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropBirth : MonoBehaviour
{
    PropNormalBirth m_PropNormalBirth;
    PropPileBirth m_PropPileBirth;
    PropFixBirth m_PropFixBirth;
    PropFixBirth m_TakeFixBirth;
    float m_PosX;
    /// <summary>
    /// Total length of all loaded segments; it is static and reset only by Release.
    /// </summary>
    public static float m_Roadlen = 0;
    bool fixBirth;
    GameObject m_FixParent;

    void Start()
    {
        Init();
        EventManager.RegisterEvent(EventKey.PropNormal, SetPropNormalInfo);
        EventManager.RegisterEvent(EventKey.PropPile, SetPropPileInfo);
        EventManager.RegisterEvent(EventKey.PropFix, SetPropFixInfo);
        EventManager.RegisterEvent(EventKey.LoadRoad, BirthPropGroup);
    }

    void Init()
    {
        PropDispose.RoadObjDict = new System.Collections.Generic.Dictionary<int, Transform>();
        PropDispose.CoinObjDict = new System.Collections.Generic.Dictionary<GameObject, bool>();
        PropDispose.FixObjDict = new System.Collections.Generic.Dictionary<GameObject, FxObjInfo>();
        PropDispose.RoadLenDict = new System.Collections.Generic.Dictionary<int, int>();
        PropDispose.RoadId = 0;
        fixBirth = true;
    }

    void SetPropNormalInfo(params object[] pArgs)
    {
        m_PropNormalBirth = new PropNormalBirth(this);
        m_PropNormalBirth.SetPropInfo(pArgs);
    }

    void SetPropPileInfo(params object[] pArgs)
    {
        m_PropPileBirth = new PropPileBirth(this);
        m_PropPileBirth.SetPropInfo(pArgs);
    }

    void SetPropFixInfo(params object[] pArgs)
    {
        m_PropFixBirth = new PropFixBirth(this);
        m_PropFixBirth.SetPropInfo(pArgs);
    }

    public void SetOneFixInfo(PropFixData pPropFixData, int pRoad = -1, bool pAdd = false, ActCreateProp pActCreateProp = null)
    {
        // Without pAdd the data joins the existing fixed spawner. With it, a separate spawner is
        // created whose list BirthOneProp later spawns, so BirthOneProp needs such a call first.
        if (!pAdd)
        {
            m_PropFixBirth.SetOneFixInfo(pPropFixData, pRoad, pAdd, pActCreateProp);
            return;
        }
        m_TakeFixBirth = new PropFixBirth(this);
        m_TakeFixBirth.SetOneFixInfo(pPropFixData, pRoad, pAdd, pActCreateProp);
    }

    void BirthPropGroup(params object[] pArgs)
    {
        // The id is raised before use, so segments are numbered from 1. Two segments of 100 and
        // 120 give RoadLenDict {1: 100, 2: 220}.
        PropDispose.RoadId++;
        m_Roadlen += (float)pArgs[0];

        PropDispose.RoadLenDict.Add(PropDispose.RoadId, (int)m_Roadlen);
        Transform groupTransform = PropDispose.CreateObjectGroup(PropDispose.RoadId);
        PropDispose.RoadObjDict.Add(PropDispose.RoadId, groupTransform);
        bool isDelete = (bool)pArgs[1];

        // When pArgs[1] is true, the group three segments back is hidden (group 2 while segment 5
        // loads), and its coin children are flagged in CoinObjDict.
        RemoveObjectGroup(isDelete);

        //**********************************************
        //Fix
        if (fixBirth)
        {
            m_FixParent = new GameObject();
            m_FixParent.transform.name = "FixPropGroup";
            for (int i = 0; i < m_PropFixBirth.m_PropFixBirthList.Count; i++)
            {
                m_PropFixBirth.m_PropFixBirthList[i].parent = m_FixParent.transform;
                m_PropFixBirth.DoPropFixBirth(m_PropFixBirth.m_PropFixBirthList[i]);
            }
            //新的固定道具在原基础上新出现（挑战加时等），置为原来的状态
            fixBirth = false;
        }

        //**********************************************
        //Normal
        foreach (KeyValuePair<int, PropNormalBirthInfo> pair in m_PropNormalBirth.m_PropNormalBirthDict)
        {
            // 计算出道具距道路末端的距离
            if (pair.Value.StartPos == 0)
            {
                pair.Value.StartPos = pair.Value.StartRoadPos;
            }
            // Each spawner's length is this segment's length plus any remainder it carried in
            // LesRoadLen, which is then cleared. A StartPos of 0 falls back to StartRoadPos.
            pair.Value.RoadLen = (float)pArgs[0];
            pair.Value.RoadLen += pair.Value.LesRoadLen;
            pair.Value.LesRoadLen = 0;
            pair.Value.parent = groupTransform;
            m_PropNormalBirth.DoPropNormalBirth(pair.Value.RoadLen, pair.Value);
        }

        //**********************************************
        //Pile
        foreach (KeyValuePair<int, PropPileBirthInfo> pair in m_PropPileBirth.m_PropPileBirthDict)
        {
            if (pair.Value.StartPos == 0)
            {
                pair.Value.StartPos = pair.Value.StartRoadPos;
            }
            pair.Value.RoadLen = (float)pArgs[0];
            pair.Value.RoadLen += pair.Value.LesRoadLen;
            pair.Value.LesRoadLen = 0;
            pair.Value.parent = groupTransform;
            m_PropPileBirth.DoPropPileBirth(pair.Value.RoadLen, pair.Value);
        }

        // Fixed props placed before the cumulative length and still marked to show are activated
        // and moved into the new group once, after which show is cleared. Destroyed ones are
        // skipped.
        foreach (KeyValuePair<GameObject, FxObjInfo> pair in PropDispose.FixObjDict)
        {
            if (pair.Value.roadLen < m_Roadlen && pair.Value.show)
            {
                if (pair.Key == null) continue;
                pair.Key.SetActive(true);
                pair.Key.transform.parent = groupTransform;
                pair.Value.show = false;
            }
        }
    }

    /// <summary>
    /// 主要用于使用道具的创建
    /// </summary>
    public void BirthOneProp()
    {
        // Spawning goes through the main fixed spawner using the separate list. Each prop is
        // parented to FixPropGroup when it exists and to the scene root otherwise.
        for (int i = 0; i < m_TakeFixBirth.m_TakeFixBirthList.Count; i++)
        {
            if (m_FixParent)
            {
                m_TakeFixBirth.m_TakeFixBirthList[i].parent = m_FixParent.transform;
            }
            else
            {
                m_TakeFixBirth.m_TakeFixBirthList[i].parent = null;
            }
            m_PropFixBirth.DoPropFixBirth(m_TakeFixBirth.m_TakeFixBirthList[i]);
        }
    }

    void RemoveObjectGroup(bool pDelete)
    {
        if (pDelete)
        {
            foreach (KeyValuePair<int, Transform> pair in PropDispose.RoadObjDict)
            {
                if (pair.Key == PropDispose.RoadId - 3)
                {
                    foreach (Transform tf in pair.Value)
                    {
                        if (PropDispose.CoinObjDict.ContainsKey(tf.gameObject))
                        {
                            PropDispose.CoinObjDict[tf.gameObject] = true;
                        }
                    }
                    // 移除位移后的道具
                    pair.Value.gameObject.SetActive(false);
                }
            }
        }
    }


    void RemoveAllObjGroup()
    {
        foreach (KeyValuePair<int, Transform> pair in PropDispose.RoadObjDict)
        {
            if (PropDispose.RoadObjDict.ContainsKey(pair.Key))
            {
                UnityEngine.Object.DestroyObject(PropDispose.RoadObjDict[pair.Key].gameObject);
            }
        }
    }

    public void BreakRoad()
    {
        // Detaches the newest segment's group from its parent. It throws if no segment has loaded
        // since the last reset.
        Transform tf = PropDispose.RoadObjDict[PropDispose.RoadId].transform.parent;
        if (tf)
        {
            PropDispose.RoadObjDict[PropDispose.RoadId].transform.parent = null;
        }
    }

    public void Release()
    {
        // Destroys the groups and clears the shared state, so numbering restarts at 1 and fixed
        // props spawn again on the next segment.
        RemoveAllObjGroup();
        PropDispose.RoadObjDict.Clear();
        PropDispose.RoadId = 0;
        PropDispose.CoinObjDict.Clear();
        PropDispose.FixObjDict.Clear();
        PropDispose.RoadLenDict.Clear();
        m_Roadlen = 0;
        fixBirth = true;
        if (m_FixParent)
            Destroy(m_FixParent);
    }
}

public class PropBirthBase
{
    public PropBirth m_PropBirth;
    public PropBirthBase() { }
    public void Init() { }

    public virtual void SetPropInfo(params object[] pArgs) { }

    public virtual void Birth() { }


}
