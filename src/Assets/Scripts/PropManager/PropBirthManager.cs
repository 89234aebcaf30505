/*
 * Spawns collectible props along each road segment as it loads. Three event handlers first turn
 * prop configuration into per-prop spawn records, filling in model, scale and behaviour data from
 * the CSV tables. The LoadRoad event then creates a parent group for the new segment and, when
 * asked, drops the group from two segments back. It then walks every record across the segment's
 * length. Normal and pile records roll chances and recurse until the segment is used up. Fixed
 * records fire once their distance falls within the total length loaded so far. Each placement
 * runs as a coroutine that loads the asset asynchronously and sets it on a scene path point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PropBirthManager : MonoBehaviour
{

    /// <summary>
    /// Lane offset written by GetLand. The coroutines keep their own local posX and use the value
    /// GetLand returns.
    /// </summary>
    private float posX;
    /// <summary>
    /// Parent transform for each road segment, keyed by the RoadId that was current when the group
    /// was created.
    /// </summary>
    public Dictionary<int, Transform> RoadObjectGroup = new Dictionary<int, Transform>();
    public Dictionary<GameObject, System.Object> CoinObjBase = new Dictionary<GameObject, object>();
    /// <summary>
    /// Keyed by PropId, so there is at most one normal record and one pile record per prop.
    /// Dictionary.Add throws if the same id arrives twice.
    /// </summary>
    public Dictionary<int, PropNormalBirthInfo> PropNormalBirthList = new Dictionary<int, PropNormalBirthInfo>();
    public Dictionary<int, PropPileBirthInfo> PropPileBirthList = new Dictionary<int, PropPileBirthInfo>();
    public List<PropFixBirthInfo> PropFixBirthList = new List<PropFixBirthInfo>();
    /// <summary>
    /// Counts LoadRoad events. The newest segment's group is RoadObjectGroup[RoadId].
    /// </summary>
    public int RoadId = 0;
    public float Roadlen = 0.0f;//这个道路生成了多少长度
    /// <summary>
    /// Length of path reserved for one prop. Both the spacing between props and the room checks use
    /// it.
    /// </summary>
    private float m_EveryObjectLen;


    void Start()
    {
        m_EveryObjectLen = Config.CoinLen;//每个奖品预留的长度
        // The three info events only fill in records. Nothing is spawned until a LoadRoad event
        // arrives.
        EventManager.RegisterEvent(EventKey.PropNormal, SetPropNormalInfo, false);
        EventManager.RegisterEvent(EventKey.PropPile, SetPropPileInfo, false);
        EventManager.RegisterEvent(EventKey.PropFix, SetPorpFixInfo, false);
        EventManager.RegisterEvent(EventKey.LoadRoad, BirthPropGroup, false);
    }





    /// <summary>
    /// pArgs[0] must be a PropNormal. Each entry becomes one record whose per-road fields (StartPos
    /// and RoadLen) are reset again in BirthPropGroup.
    /// </summary>
    private void SetPropNormalInfo(params object[] pArgs)
    {
        List<PropNormalData> propBirthList = ((PropNormal)(pArgs[0])).propBirthList;//获取到还未被移除的数据...
        for (int i = 0; i < propBirthList.Count; i++)
        {
            PropNormalBirthInfo propBirth = new PropNormalBirthInfo();
            
            //发生点
            propBirth.PropId = propBirthList[i].propId;
            propBirth.PropDis = propBirthList[i].propDis;
            propBirth.PropProb = propBirthList[i].propProb;
            propBirth.PropCount = propBirthList[i].propCount;
            //计算出模型
            int modelId = CsvTable<Prop>.GetRow(propBirth.PropId).ModelId;
             
            // StartRoadPos is the distance at which the current segment begins. StartPos is
            // advanced from it while props are placed.
            propBirth.StartPos = propBirth.StartRoadPos;
            propBirth.PropAssetPath = CsvTable<Model>.GetRow(modelId).AssetPath;
            propBirth.PropName = CsvTable<Prop>.GetRow(propBirth.PropId).PropName;
            propBirth.PropScale = CsvTable<Model>.GetRow(modelId).Scale;
            propBirth.PropPosY = 0.2f;
            // Normal props use a yaw of 90, while pile and fixed props use 0.
            propBirth.PropRotation = new Vector3(-90, 90, 0);
            propBirth.IsRotate = CsvTable<Prop>.GetRow(propBirth.PropId).IsRotate;
            propBirth.isOffset = CsvTable<Prop>.GetRow(propBirth.PropId).BirthType;
            propBirth.HandleType = CsvTable<Prop>.GetRow(propBirth.PropId).HandleType;
            propBirth.PropValue = CsvTable<Prop>.GetRow(propBirth.PropId).Value;
           
    
            PropNormalBirthList.Add(propBirth.PropId, propBirth);
        }
    }

    /// <summary>
    /// Same construction as SetPropNormalInfo, but it keeps the weighted count table PropNumProb
    /// instead of a fixed count.
    /// </summary>
    private void SetPropPileInfo(params object[] pArgs)
    {
        List<PropPileData> propBirthList = ((PropPile)(pArgs[0])).propPileList;//获取到还未被移除的数据...
        for (int i = 0; i < propBirthList.Count; i++)
        {
            PropPileBirthInfo propBirth = new PropPileBirthInfo();

            //发生点
            propBirth.PropId = propBirthList[i].propId;
            propBirth.PropDis = propBirthList[i].propDis;
            propBirth.PropProb = propBirthList[i].propProb;
            propBirth.PropNumProb = propBirthList[i].propNumProb;
            //计算出模型
            int modelId = CsvTable<Prop>.GetRow(propBirth.PropId).ModelId;

            propBirth.StartPos = propBirth.StartRoadPos;
            propBirth.PropAssetPath = CsvTable<Model>.GetRow(modelId).AssetPath;
            propBirth.PropName = CsvTable<Prop>.GetRow(propBirth.PropId).PropName;
            propBirth.PropScale = CsvTable<Model>.GetRow(modelId).Scale;
            propBirth.PropPosY = 0.2f;
            propBirth.PropRotation = new Vector3(-90, 0, 0);
            propBirth.IsRotate = CsvTable<Prop>.GetRow(propBirth.PropId).IsRotate;
            propBirth.isOffset = CsvTable<Prop>.GetRow(propBirth.PropId).BirthType;
            propBirth.HandleType = CsvTable<Prop>.GetRow(propBirth.PropId).HandleType;
            propBirth.PropValue = CsvTable<Prop>.GetRow(propBirth.PropId).Value;
            PropPileBirthList.Add(propBirth.PropId, propBirth);
        }
    }

    /// <summary>
    /// Public entry for a single fixed prop. An unknown prop id is logged and skipped, leaving the
    /// list unchanged.
    /// </summary>
    public void SetOnFixInfo(PropFixData pPropFixData)
    {

        PropFixBirthInfo propBirth = new PropFixBirthInfo();
        //发生点
        propBirth.PropId = pPropFixData.PropId;
        propBirth.PropDis = pPropFixData.PropDis;
        Prop tempProp = CsvTable<Prop>.GetRow(propBirth.PropId);
        if (tempProp == null)
        {
            Debug.LogWarning("can not find prop of " + propBirth.PropId);
            return;
        }
        //计算出模型
        int modelId = tempProp.ModelId;


        propBirth.StartPos = propBirth.StartRoadPos;
        propBirth.PropAssetPath = CsvTable<Model>.GetRow(modelId).AssetPath;
        propBirth.PropName = CsvTable<Prop>.GetRow(propBirth.PropId).PropName;
        propBirth.PropScale = CsvTable<Model>.GetRow(modelId).Scale;
        propBirth.PropPosY = 0.2f;
        propBirth.PropRotation = new Vector3(-90, 0, 0);
        propBirth.IsRotate = CsvTable<Prop>.GetRow(propBirth.PropId).IsRotate;
        propBirth.isOffset = CsvTable<Prop>.GetRow(propBirth.PropId).BirthType;
        propBirth.HandleType = CsvTable<Prop>.GetRow(propBirth.PropId).HandleType;
        propBirth.PropValue = CsvTable<Prop>.GetRow(propBirth.PropId).Value;
        // Fixed records go into a list rather than a dictionary, so several can share one PropId.
        PropFixBirthList.Add(propBirth);
       
    }

    private void SetPorpFixInfo(params object[] pArgs)
    {
        List<PropFixData> propBirthList = ((PropFix)(pArgs[0])).fixBirthList;//获取到还未被移除的数据...
        for (int i = 0; i < propBirthList.Count; i++)
        {
           
            SetOnFixInfo(propBirthList[i]);
        }
    }

    /// <summary>
    /// pArgs[0] is the new segment's length as a float and pArgs[1] says whether to remove an old
    /// group. The casts throw if the sender passes other types.
    /// </summary>
    private void BirthPropGroup(params object[] pArgs)
    {
        RoadId++;
        Roadlen += (float)pArgs[0];//每次加载路段的时候都会传进来路段长度...
        // The group must exist before any spawning, because every placement coroutine reads
        // RoadObjectGroup[RoadId].
        RoadObjectGroup.Add(RoadId, CreateObjectGroup());//创建一个父级
        bool isDeleteOldRoad = (bool)pArgs[1];
        float roadLen = (float)pArgs[0];
        // RoadId has already advanced, so this removes the group two segments back and keeps the
        // current and previous groups alive.
        RemoveObjectGroup(isDeleteOldRoad);

        foreach (KeyValuePair<int, PropNormalBirthInfo> kvp in PropNormalBirthList)
        {
            // Resetting StartPos from StartRoadPos makes each segment's walk start at that
            // segment's beginning. StartRoadPos itself advances by RoadLen when a walk reaches the
            // end.
            kvp.Value.StartPos = kvp.Value.StartRoadPos;
            kvp.Value.RoadLen = (float)pArgs[0];
            DoPropNormalBirth(roadLen, kvp.Value);
        }

        foreach (KeyValuePair<int, PropPileBirthInfo> kvp in PropPileBirthList)
        {
            kvp.Value.StartPos = kvp.Value.StartRoadPos;
            kvp.Value.RoadLen = (float)pArgs[0];
            DoPropPileBirth(roadLen, kvp.Value);
        }

       

        for (int i = 0; i < PropFixBirthList.Count; i++)
        {
            // Roadlen is the total length loaded so far. A fixed prop at distance 250 therefore
            // spawns with the segment that first takes the total past 250, for example the third
            // of three segments of length 100.
            if (PropFixBirthList[i].PropDis < Roadlen)
            {
                DoPropFixBirth(PropFixBirthList[i]);
                //移除...
                PropFixBirthList.Remove(PropFixBirthList[i]);
                // Removing an item shifts the later items down one slot. Stepping i back makes the
                // next pass read the item that moved into this slot.
                i--;
            }


        }

    }

    /// <summary>
    /// Recursive walk over one segment. Each step moves StartPos by PropDis and spends from
    /// pRoadLen. The walk ends by advancing StartRoadPos by RoadLen for the next segment. A PropDis
    /// of zero or less places nothing and leaves StartRoadPos where it was.
    /// </summary>
    private void DoPropPileBirth(float pRoadLen, PropPileBirthInfo pBirthInfo)
    {
        if (pBirthInfo.PropDis > 0)
        {
            // Chance table of {hit, miss}. A PropProb of 30 gives index 0 about 30 times in 100.
            int[] numProb = new int[2] { pBirthInfo.PropProb, 100 - pBirthInfo.PropProb };
            int probLen = GetProbabilityInt(numProb);
            pBirthInfo.StartPos += pBirthInfo.PropDis;
            if (probLen == 0)
            {
                //开始出生.
                int propNumCount = GetProbabilityDict(pBirthInfo.PropNumProb);//获取出生数

                // The space needed is the gap plus one slot per prop. For example, 5 props with a
                // slot of 2 and a gap of 20 need 30.
                float propLen = propNumCount * m_EveryObjectLen + pBirthInfo.PropDis;
                if (propLen < pRoadLen)
                {
                    pRoadLen -= propLen;
                    BirthGameObjectInfo birthInfo = new BirthGameObjectInfo()
                    {
                        PropId = pBirthInfo.PropId,
                        PropCount = propNumCount,
                        StartPos = (int)pBirthInfo.StartPos,
                        PropRotation = pBirthInfo.PropRotation,
                        PropScale = pBirthInfo.PropScale,
                        IsOffset = pBirthInfo.isOffset,
                        IsRotate = pBirthInfo.IsRotate,
                        PropAssetPath = pBirthInfo.PropAssetPath,
                        PropName = pBirthInfo.PropName,
                        PropPosY = pBirthInfo.PropPosY,
                        HandleType = pBirthInfo.HandleType,
                        PropValue = pBirthInfo.PropValue
                    };
                    // A group of exactly 5 always forms a straight row. Other sizes get a straight
                    // row or a zigzag with even odds, since Random.Range(0, 2) yields 0 or 1.
                    if (propNumCount == 5)
                    {
                        StartCoroutine(PropGroupType_0(birthInfo));
                    }
                    else
                    {
                        int newPropNumCount = Random.Range(0, 2);
                        if (newPropNumCount == 0)
                        {
                            StartCoroutine(PropGroupType_0(birthInfo));
                        }
                        else if (newPropNumCount == 1)
                        {
                            StartCoroutine(PropGroupType_1(birthInfo));
                        }
                    }
                    // Skips past the slots just filled, so the next group starts after them.
                    pBirthInfo.StartPos += propNumCount * m_EveryObjectLen;
                    DoPropPileBirth(pRoadLen, pBirthInfo);
                }
                else
                {
                    // Not enough room is left, so this segment is finished and the base moves to
                    // where the next segment starts.
                    pBirthInfo.StartRoadPos += pBirthInfo.RoadLen;
                }
            }
            else if (pRoadLen > 0)
            {
                // A miss still spends the gap, so pRoadLen can go negative. The next miss then
                // ends the walk, and the next hit fails the room check.
                pRoadLen -= pBirthInfo.PropDis;
                DoPropPileBirth(pRoadLen, pBirthInfo);
            }
            else
            {
                pBirthInfo.StartRoadPos += pBirthInfo.RoadLen;
            }
        }
    }

    /// <summary>
    /// Same walk as DoPropPileBirth, with a group size of one. Example with PropProb 100, PropDis
    /// 20, a slot of 2 and a 100-long segment starting at S: props land at S+20, S+42, S+64 and
    /// S+86, leaving 12. The next step needs 22, so the walk ends and StartRoadPos becomes S+100.
    /// </summary>
    private void DoPropNormalBirth(float pRoadLen, PropNormalBirthInfo pBirthInfo)
    {
        if (pBirthInfo.PropDis > 0)
        {
            int[] numProb = new int[2] { pBirthInfo.PropProb, 100 - pBirthInfo.PropProb };
            int probLen = GetProbabilityInt(numProb);
            pBirthInfo.StartPos += pBirthInfo.PropDis;
            if (probLen == 0)
            {
                float propLen = m_EveryObjectLen + pBirthInfo.PropDis;
                if (propLen < pRoadLen)
                {
                    pRoadLen -= propLen;
                    // StartPos is truncated to a whole path position here, so any fraction of the
                    // distance is dropped.
                    BirthGameObjectInfo birthInfo = new BirthGameObjectInfo()
                    {
                        PropCount = 1,
                        PropId = pBirthInfo.PropId,
                        StartPos = (int)pBirthInfo.StartPos,
                        PropRotation = pBirthInfo.PropRotation,
                        PropPosY = pBirthInfo.PropPosY,
                        PropScale = pBirthInfo.PropScale,
                        IsOffset = pBirthInfo.isOffset,
                        IsRotate = pBirthInfo.IsRotate,
                        PropAssetPath = pBirthInfo.PropAssetPath,
                        PropName = pBirthInfo.PropName,
                        HandleType = pBirthInfo.HandleType,
                        PropValue = pBirthInfo.PropValue
                    };
                    StartCoroutine(PropGroupType_0(birthInfo));
                    pBirthInfo.StartPos += m_EveryObjectLen;
                    DoPropNormalBirth(pRoadLen, pBirthInfo);
                }
                else
                {
                    pBirthInfo.StartRoadPos += pBirthInfo.RoadLen;
                }
            }
            else if (pRoadLen > 0)
            {
                pRoadLen -= pBirthInfo.PropDis;
                DoPropNormalBirth(pRoadLen, pBirthInfo);
            }
            else
            {
                pBirthInfo.StartRoadPos += pBirthInfo.RoadLen;
            }
        }
    }

    private void DoPropFixBirth(PropFixBirthInfo pBirthInfo)
    {
        // StartPos was set in SetOnFixInfo from StartRoadPos as it stood when the record was
        // built. Only PropDis is added to it here.
        pBirthInfo.StartPos += pBirthInfo.PropDis;
        BirthGameObjectInfo birthInfo = new BirthGameObjectInfo()
        {
            PropCount = 1,
            PropId = pBirthInfo.PropId,
            StartPos = (int)pBirthInfo.StartPos,
            PropRotation = pBirthInfo.PropRotation,
            PropPosY = pBirthInfo.PropPosY,
            PropScale = pBirthInfo.PropScale,
            IsOffset = pBirthInfo.isOffset,
            IsRotate = pBirthInfo.IsRotate,
            PropAssetPath = pBirthInfo.PropAssetPath,
            PropName = pBirthInfo.PropName,
            HandleType = pBirthInfo.HandleType,
            PropValue = pBirthInfo.PropValue
        };
        StartCoroutine(PropGroupType_0(birthInfo));
    }

    //通用方法
    //按数组中各项的概率随机取出其中一项的索引.
    private int GetProbabilityInt(int[] probs)
    {
        // Example with {30, 70}: the total is 100 and randomPoint falls in 0..99, because the
        // upper bound is exclusive. Points 0..29 return 0, while 45 becomes 15 after subtracting
        // 30, which is below 70, so it returns 1.
        int sum = 0;
        foreach (int prob in probs)
            sum += prob;

        int randomPoint = Random.Range(0, sum);
        for (int i = 0; i < probs.Length; ++i)
        {
            if (randomPoint < probs[i])
                return i;
            else
                randomPoint -= probs[i];
        }
        // Reached when every weight is zero, since then no slot exceeds randomPoint. The last
        // index is returned in that case.
        return probs.Length - 1;
    }
    //与上面相同，不过按Dictionary中Value的概率返回对应的Key.
    private int GetProbabilityDict(Dictionary<int, int> pDict)
    {

        int sum = 0;
        //计算概率总和...
        foreach (KeyValuePair<int, int> kvp in pDict)
            sum += kvp.Value;

        // Same scan as GetProbabilityInt, in the dictionary's enumeration order. For {3: 50, 5:
        // 50}, a point of 70 passes key 3 and picks key 5.
        int randomPoint = Random.Range(0, sum);
        int index = 0;//处理一下这个索引...
        //计算具体是哪个索引中...
        foreach (KeyValuePair<int, int> kvp in pDict)
        {
            if (randomPoint < kvp.Value)
            {
                index = kvp.Key;
                break;
            }
            else
                randomPoint -= kvp.Value;
        }
        // Returns 0 when nothing matched, for example with an empty table.
        return index;
    }


    ///**************************************加载路段中的物体**************************

    private Transform CreateObjectGroup()
    {
        // A bare GameObject at the scene root serves only as a parent, so destroying it removes
        // all the props of that segment.
        GameObject tempObj = new GameObject();
        tempObj.name = "RoadObjectGroup_" + RoadId;
        return tempObj.transform;
    }


    #region 不同类型的道具群

    private IEnumerator PropGroupType_0(BirthGameObjectInfo pArgs)
    {
        // Read before the first yield, which StartCoroutine runs immediately, so this is the
        // segment that was current when placement started.
        Transform groupTransform = RoadObjectGroup[RoadId];
        float posX = 0;
        // One lane is picked for the whole row, which keeps offset rows straight.
        if (pArgs.IsOffset)
        {
            posX = GetLand();
        }
        for (int i = 0; i < pArgs.PropCount; i++)
        {

            // i is the slot index. OnFinishBirthGameOject places slot i at StartPos + i * slot
            // length.
            BirthGameOject(groupTransform, posX, i, pArgs);
            // Each prop waits 0.01 s after the previous one, so a row is spread over several
            // frames.
            yield return new WaitForSeconds(0.01f);
        }
    }
    //加载折线.
    private IEnumerator PropGroupType_1(BirthGameObjectInfo pArgs, int k = 4)//k.分成的块数
    {
        //随机 左右
        int direct = Random.Range(0, 2);
        if (direct == 0)
        {
            direct = 1;
        }
        else
        {
            direct = -1;
        }
        //获取出道具的父对象
        Transform groupTransform = RoadObjectGroup[RoadId];

        int k2 = 1;

        //每块的数量
        int m = Mathf.Max(pArgs.PropCount / k, 1);

        float posX = 0;

        for (int i = 0; i < pArgs.PropCount; i++)
        {
            if (i < m * k2)
            {
                BirthGameOject(groupTransform, posX, i, pArgs);

                if ((i + 1) % m == 0)
                {
                    k2++;
                    posX += 3f * direct;
                    direct = -direct;
                }
            }
            yield return new WaitForSeconds(0.01f);
        }
    }


    ///**********************加载物体方法和处理**************
    private void BirthGameOject(Transform pGroupTransform, float pX, int i, BirthGameObjectInfo pBirthInfo)
    {
        // The extra arguments arrive in OnFinishBirthGameOject as pArgs in this order: group, int
        // StartPos, lateral x, slot index, spawn info.
        AssetManager.LoadAsync(this, pBirthInfo.PropAssetPath, OnFinishBirthGameOject, AssetGroup.AutoFree, pGroupTransform, pBirthInfo.StartPos, pX, i, pBirthInfo);
    }

    private void OnFinishBirthGameOject(AssetResout pAssetResout, params object[] pArgs)
    {
        GameObject tempObj = pAssetResout.CreateGameObject();

        // Unity's bool conversion also treats a destroyed object as missing.
        if (!tempObj)
        {
            return;
        }

        tempObj.transform.parent = (Transform)pArgs[0];

        //先获取位置:以及获取轮廓路点的长度.
        if (!SceneManager.GetPoint((int)pArgs[1] + m_EveryObjectLen * (int)pArgs[3]).transform)
        {
            GameObject.Destroy(tempObj);
            Debug.Log("Point is null");
            return;
        }
        Transform tempTra = SceneManager.GetPoint((int)pArgs[1] + m_EveryObjectLen * (int)pArgs[3]).transform;
        tempObj.transform.rotation = tempTra.rotation;
        tempObj.transform.position = tempTra.position;
        // After the point's rotation is copied, Translate works in the object's local space, so x
        // moves it sideways across the road and PropPosY lifts it.
        tempObj.transform.Translate((float)pArgs[2], ((BirthGameObjectInfo)pArgs[4]).PropPosY, 0);
        tempObj.transform.localScale = Vector3.one * ((BirthGameObjectInfo)pArgs[4]).PropScale;
        tempObj.name = ((BirthGameObjectInfo)pArgs[4]).PropName;
        tempObj.tag = "Prop";
        //1增加一个序列化组件
        tempObj.AddComponent<PropObject>();
        if (tempObj.GetComponent<PropObject>())
        {
            // value is copied as the raw string; PropObject.SetPropValue is what turns it into a
            // number.
            tempObj.GetComponent<PropObject>().PropHandleType = ((BirthGameObjectInfo)pArgs[4]).HandleType;
            tempObj.GetComponent<PropObject>().value = ((BirthGameObjectInfo)pArgs[4]).PropValue;
            tempObj.GetComponent<PropObject>().PropId = ((BirthGameObjectInfo)pArgs[4]).PropId;
            if (tempObj.GetComponent<PropObject>().PropHandleType == (int)PropHandleEvent.Candy)
                tempObj.layer = 16; // Effect Layer
        }

        // A collider that comes with the asset is kept. Only props without one get a BoxCollider,
        // sized by coin type, and pile and other types keep the default size.
        if (tempObj.GetComponent<BoxCollider>() == null)
        {
            tempObj.AddComponent<BoxCollider>();
            if (!tempObj.GetComponent<BoxCollider>())
            {
                return;
            }
            CoinType type = (CoinType)CsvTable<Prop>.GetRow(((BirthGameObjectInfo)pArgs[4]).PropId).Type;
            switch (type)
            {
                case CoinType.SmallCoin:
                    tempObj.GetComponent<BoxCollider>().size = new Vector3(1, 0.6f, 1);
                    break;
                case CoinType.BigCoin:
                    tempObj.GetComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
                    break;
                case CoinType.PileCoin:
                    break;
                default:
                    break;

            }
        }
        if (((BirthGameObjectInfo)pArgs[4]).IsRotate)
        {
            // Rotating props need an Animator somewhere in their hierarchy. PropController is
            // loaded from Resources by name.
            tempObj.GetComponentInChildren<Animator>().runtimeAnimatorController = Resources.Load("PropController") as RuntimeAnimatorController;
        }
        int fxId = CsvTable<Model>.GetRow(CsvTable<Prop>.GetRow(((BirthGameObjectInfo)pArgs[4]).PropId).ModelId).FxId;
        // A model FxId of 0 means the prop has no effect.
        if (fxId != 0)
        {
            string fxName = CsvTable<Effect>.GetRow(fxId).AssetPath;
            AssetManager.LoadAsync(this, fxName, FinishBirthFx, AssetGroup.SceneElement, tempObj.transform);
        }
    }

    private void FinishBirthFx(AssetResout pAssetResout, params object[] pArgs)
    {
        GameObject tempObj = pAssetResout.CreateGameObject();

        // If the prop has been destroyed while the effect loaded, the effect is created but not
        // attached.
        if ((Transform)pArgs[0])
        {
            tempObj.transform.parent = (Transform)pArgs[0];
            tempObj.transform.localPosition = Vector3.zero;
            tempObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
            tempObj.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// 横方向偏移的时候，从5个横向坐标中随机取一个
    /// </summary>
    /// <returns></returns>
    private float GetLand()
    {
        // Five lanes with equal chance, since the integer Random.Range excludes 5. The outer lanes
        // sit 2.5 from their neighbours and the inner ones 3 apart.
        int RandomNum = Random.Range(0, 5);
        switch (RandomNum)
        {
            case 0:
                posX = 5.5f;
                break;
            case 1:
                posX = 3.0f;
                break;
            case 2:
                posX = 0;
                break;
            case 3:
                posX = -3.0f;
                break;
            case 4:
                posX = -5.5f;
                break;
        }
        return posX;
    }

    #endregion

    private void RemoveObjectGroup(bool pDelete)
    {
        if (pDelete)
        {
            // Only key RoadId - 2 is destroyed. Its entry stays in the dictionary, holding a
            // destroyed transform.
            foreach (KeyValuePair<int, Transform> kvp in RoadObjectGroup)
            {
                if (kvp.Key == RoadId - 2)
                {
                    DestroyObject(kvp.Value.gameObject);
                }
            }
        }


    }

    public void RemoveAllObjGroup()
    {
        // Destroys only the current and previous groups, which are the ones RemoveObjectGroup
        // leaves alive.
        if (RoadObjectGroup.ContainsKey(RoadId))
        {
            DestroyObject(RoadObjectGroup[RoadId].gameObject);
        }
        if (RoadObjectGroup.ContainsKey(RoadId - 1))
        {
            DestroyObject(RoadObjectGroup[RoadId - 1].gameObject);
        }
    }

    public void Release()
    {
        // Resets state for a new run, so the next LoadRoad starts again at RoadId 1 and Roadlen 0.
        // The event registrations made in Start are not touched.
        RemoveAllObjGroup();
        RoadObjectGroup.Clear();
        PropNormalBirthList.Clear();
        PropPileBirthList.Clear();
        PropFixBirthList.Clear();
        RoadId = 0;
        Roadlen = 0;
    }
}
