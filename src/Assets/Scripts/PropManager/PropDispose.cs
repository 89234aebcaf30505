/*
 * Shared spawning helpers for road props. The birth classes hand a BirthGameObjectInfo to one of
 * two coroutines, which pick a sideways offset and call BirthGameObject for each prop. Small coins
 * are recycled from CoinObjDict when a free one exists; everything else is loaded asynchronously,
 * and OnFinishBirthGameObject adds colliders, animation and effects. SetPropVec places each object
 * at the scene point for StartPos plus its index times CoinLen, and SetPropInfo attaches the
 * PropObject data once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 *FileName:         PropDispose.cs.
 *DateTime:         2014-12-05.
 *ClassDesc:        通道障碍物数据处理.
 */

public class PropDispose
{
    #region declare parameter
    /// <summary>
    /// 每个Roadid对一个自道路对象.
    /// </summary>
	public static Dictionary<int,Transform> RoadObjDict;

    /// <summary>
    /// Road distance between consecutive props within one group.
    /// </summary>
    public static float CoinLen = Config.CoinLen;

    /// <summary>
    /// 金币对象字典.
    /// bool:false使用中.true可复用.
    /// </summary>
	public static Dictionary<GameObject,bool> CoinObjDict;

	/// <summary>
	/// Props placed under the FixPropGroup parent, each with the distance it was placed at and a
	/// show flag.
	/// </summary>
	public static Dictionary<GameObject,FxObjInfo> FixObjDict;

    /// <summary>
    /// 道x路id与对应的道路长度.
    /// </summary>
	public static Dictionary<int,int> RoadLenDict;

    /// <summary>
    /// 当前创建的道路对象roadId.
    /// </summary>
	public static int RoadId;

    /// <summary>
    /// 所有生成道具的总父物体.
    /// </summary>
	public static Transform parent;
    #endregion

    #region public function
    /// <summary>
    /// 以key占总和的概率获得key(<bool>,<int>).
    /// </summary>
    /// <returns>The probability KVP.</returns>
    /// <param name="pDict">P dict.</param>
	public static bool GetProbabilityInt(Dictionary<bool,int> pDict)
	{
		int _sum = 0;
		foreach(var item in pDict)
		{
			_sum = _sum + item.Value;
		}
		// Draws a number below the total weight, then walks the entries and subtracts each weight
		// until the draw falls inside one, so {true:30,false:70} gives true on 30 of the 100
		// draws.
		int _random = Random.Range(0,_sum);
        bool _result = false;
		foreach(var item in pDict)
		{
			if(_random < item.Value)
			{
				return item.Key;
			}
			_random -= item.Value;
		}
		// With no entries or an all-zero total, Random.Range(0,0) gives 0, no entry matches and
		// false is returned.
		return _result;
	}
	/// <summary>
	/// 以key占总和的概率获得key(<int>,<int>).
	/// </summary>
	/// <returns>The probability.</returns>
	/// <param name="pDict">P dict.</param>
	public static int GetProbabilityDict(Dictionary<int,int> pDict)
	{
		int _sum = 0;
		foreach(var item in pDict)
		{
			_sum += item.Value;
		}
		int _random = Random.Range(0,_sum);
		int _result = 0;
		foreach(var item in pDict)
		{
			if(_random < item.Value)
			{
				_result = item.Key;
				break;
			}
			_random -= item.Value;
		}
		// Same walk for integer keys; an empty or all-zero dictionary yields 0.
		return _result;
	}
	/// <summary>
	/// 创建object父目标.
	/// </summary>
	/// <returns>The object group.</returns>
    /// <param name="pRoadId">P road identifier.</param>
	public static Transform CreateObjectGroup(int pRoadId)
	{
		// Creates a new empty scene object named after the road id and returns its transform for
		// use as a group parent.
		return new GameObject(){name = "RoadObjectGroup_" + pRoadId.ToString()}.transform;
	}

    //type_0
	public static IEnumerator PropGroupType_0(BirthGameObjectInfo pArgs)
    {
		Transform _groupTransform = pArgs.Parent;
	    float pX;	
		// Every prop in the group shares one sideways offset: a lane from GetLand when IsOffset is
		// set, otherwise zero.
		if(pArgs.IsOffset)
        {
			pX = GetLand(pArgs);
        }
		else
        {
			pX = 0;
        }
        for (int i = 0; i < pArgs.PropCount; i++)
        {
			BirthGameObject(_groupTransform,pX,i,pArgs);
            // Spawns are spread over frames, with a 0.01-second pause after each one.
            yield return new WaitForSeconds(0.01f);
        }
    }
    //type_1
	public static IEnumerator PropGroupType_1(BirthGameObjectInfo pArgs,int k = 4)
    {
        // Picks the first sideways direction, +1 or -1, at random.
        int _direct = Random.Range(0, 2);
        if (_direct == 0)
            _direct = 1;
        else
            _direct = -1;
		Transform _groupTransform = pArgs.Parent;
        int j = 1;
		// With 8 props and k 4, p is 2: props 0-1 sit at x 0, 2-3 at 3*d, 4-5 back at 0 and 6-7 at
		// 3*d again, because each shift flips the direction.
		int p = Mathf.Max(pArgs.PropCount / k, 1);
        float pX = 0;
        for (int i = 0; i < pArgs.PropCount; i++)
        {
            if (i < p * j)
            {
				BirthGameObject(_groupTransform,pX,i,pArgs);
                if ((i + 1) % p == 0)
                {
                    j++;
                    pX += 3f * _direct;
                    _direct = -_direct;
                }
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    public static float GetLand(BirthGameObjectInfo pArgs)
    {
		// Fixed props use their stored roadOffset; the others pick one of five lanes with equal
		// chance, since Random.Range(0,5) on ints returns 0 to 4.
		if(pArgs.fix)
		{
			return pArgs.roadOffset;
		}
        int pType;
        pType = Random.Range(0, 5);
        switch (pType)
        {
            case 0:
                return 5.5f;
            case 1:
                return 3;
            case 2:
                return 0;
            case 3:
                return -3;
            case 4:
                return -5.5f;
            default:
                return 0;
        }
    }

	public static void BirthGameObject (Transform pGroupTransform,float pX,int i,BirthGameObjectInfo pBirthInfo)
    {
		// Only small coins are pooled: they reuse a free coin when one exists, and every other
		// type is always loaded new.
		PropCanGat pCanGat = (PropCanGat)CsvTable<Prop>.GetRow(pBirthInfo.PropId).Type;
		if(pCanGat == PropCanGat.SmallCoin)
        {
			if(GetIsAddObj())
            {
				CreateNewObj(pGroupTransform,pX,i,pBirthInfo);
            }
			else
            {
				ReuseObj(pGroupTransform,pX,i,pBirthInfo);
            }
        }
		else
        {
			CreateNewObj(pGroupTransform,pX,i,pBirthInfo);
        }
    }
	private static void ReuseObj(Transform pGroupTransform,float pX,int i,BirthGameObjectInfo pBirthInfo)
    {
		// Takes the first coin marked free, detaches and reactivates it, turns its collider back
		// into a non-trigger, and places it like a new one; SetPropVec then marks it in use.
		foreach(KeyValuePair<GameObject,bool> pKeyValue in CoinObjDict)
        {
			if(pKeyValue.Value == true)
            {
				pKeyValue.Key.transform.parent = null;
				pKeyValue.Key.SetActive(true);
                if(pKeyValue.Key.GetComponent<SphereCollider>())
                {
                	pKeyValue.Key.GetComponent<SphereCollider>().isTrigger = false;
                }
				pKeyValue.Key.name = "reuseCoin";
				SetPropVec(pKeyValue.Key,pGroupTransform,pBirthInfo.StartPos,pX,i,pBirthInfo);
                SetPropInfo(pKeyValue.Key, pBirthInfo);
                return;
            }
        }
    }
	private static void CreateNewObj(Transform pGroupTransform,float pX,int i,BirthGameObjectInfo pBirthInfo)
    {
		// OnFinishBirthGameObject reads the trailing arguments by position (group, start distance,
		// x offset, index, birth info), so their order here must match.
		AssetManager.LoadAsync(pGroupTransform,pBirthInfo.PropAssetPath,OnFinishBirthGameObject,-2,pGroupTransform,pBirthInfo.StartPos,pX,i,pBirthInfo);
    }
	private static void OnFinishBirthGameObject(AssetResout pAssetResout,params object[] pArgs)
    {
		GameObject _birthGameObject = pAssetResout.CreateGameObject();
		if(!_birthGameObject)
        {
			return;
        }
        // Checks the scene point for start + index*CoinLen before any setup and destroys the
        // object if the road has no point there; SetPropVec repeats the same check.
        float _totalDistance = (int)pArgs[1] + CoinLen * (int)pArgs[3];

        Transform _prop = SceneManager.GetPoint(_totalDistance);
        if(_prop == null)
        {
            GameObject.Destroy(_birthGameObject);
        	Debug.Log("Point is null");

            return;
        }


        //	Object Set
        SetPropVec(_birthGameObject, ((BirthGameObjectInfo)pArgs[4]).Parent,(int)pArgs[1], (float)pArgs[2],(int)pArgs[3],(BirthGameObjectInfo)pArgs[4]);
        _birthGameObject.name = ((BirthGameObjectInfo)pArgs[4]).PropName;
        _birthGameObject.tag = "Prop";
        PropCanGat pCanGat = (PropCanGat)CsvTable<Prop>.GetRow(((BirthGameObjectInfo)pArgs[4]).PropId).Type;
        // Collectible types get a sphere collider, radius 1.2 for the random box and 1.0 for the
        // rest; only small coins enter the reuse pool, marked in use.
        switch(pCanGat)
        {
            case PropCanGat.SmallCoin:
                _birthGameObject.AddComponent<SphereCollider>();
                _birthGameObject.GetComponent<SphereCollider>().radius = 1.0f;
                CoinObjDict.Add(_birthGameObject, false);
                break;
            case PropCanGat.BigCoin:
                _birthGameObject.AddComponent<SphereCollider>();
                _birthGameObject.GetComponent<SphereCollider>().radius = 1.0f;
                break;
			case PropCanGat.PileCoin:
				_birthGameObject.AddComponent<SphereCollider>();
				_birthGameObject.GetComponent<SphereCollider>().radius = 1.0f;
				break;
			case PropCanGat.RanPropBox:
				_birthGameObject.AddComponent<SphereCollider>();
				_birthGameObject.GetComponent<SphereCollider>().radius = 1.2f;
				break;
			case PropCanGat.Energy:
				_birthGameObject.AddComponent<SphereCollider>();
				_birthGameObject.GetComponent<SphereCollider>().radius = 1.0f;
				break;
            default:
                break;
        }
        // Rotating props get the PropController animator controller from Resources, looking for an
        // Animator on the object first and then in its children.
        if (((BirthGameObjectInfo)pArgs[4]).IsRotate)
        {
            Animator _animator = _birthGameObject.GetComponent<Animator>();

			if (_animator == null)
			{
                _animator = _birthGameObject.GetComponentInChildren<Animator>();
			}

            if (_animator == null)
            {
                Debug.Log("Animtor is null:" + _birthGameObject.name);
            }
            else
            {
                _animator.runtimeAnimatorController = Resources.Load("PropController") as RuntimeAnimatorController;
            }
        }

		// A model with a nonzero FxId has its effect loaded and attached by FinishBirthFx.
		int ModelId = CsvTable<Prop>.GetRow(((BirthGameObjectInfo)pArgs[4]).PropId).ModelId;
		int FxId = CsvTable<Model>.GetRow(ModelId).FxId;
		if(FxId != 0)
		{
			string pAssetPath = CsvTable<Effect>.GetRow(FxId).AssetPath;
			AssetManager.LoadAsync((Transform)pArgs[0],pAssetPath,FinishBirthFx,2,_birthGameObject.transform);
		}

        SetPropInfo(_birthGameObject, pArgs[4]);
    }
	private static void FinishBirthFx(AssetResout pAssetResout,params object[] pArgs)
	{
		GameObject _fxObj = pAssetResout.CreateGameObject();
		// The effect is parented only while the prop's transform still exists, then snapped to its
		// origin with no rotation and unit scale.
		if((Transform)pArgs[0])
        {
			_fxObj.transform.parent = (Transform)pArgs[0];
			_fxObj.transform.localPosition = Vector3.zero;
			_fxObj.transform.localRotation = Quaternion.Euler(0,0,0);
			_fxObj.transform.localScale = Vector3.one;
        }
	}
	/// <summary>
	/// 道具对象设置.
	/// </summary>
	private static void SetPropVec(GameObject pObj,Transform pGroupTransform,int pStartPos,float pX,int i,BirthGameObjectInfo pBirthInfo)
    {
        // Parents the object, then moves it to the scene point for pStartPos + i*CoinLen; if there
        // is no point, the object is destroyed and dropped from the coin pool.
        pObj.transform.parent = pGroupTransform;
		float _distance = pStartPos + CoinLen * i;
		Transform _point = SceneManager.GetPoint(_distance);
        if(_point == null)
        {
        	GameObject.Destroy(pObj);
        	CoinObjDict.Remove(pObj);
        	Debug.Log("Point is null");

            return;
        }
		pObj.transform.rotation = _point.rotation;
		pObj.transform.position = _point.position;
		// Translate works in local space by default, so pX and PropPosY move the object sideways
		// and up relative to the road point's rotation.
		pObj.transform.Translate(pX,pBirthInfo.PropPosY,0);
		pObj.transform.localScale = Vector3.one * pBirthInfo.PropScale;

		PropCanGat pCanGat = (PropCanGat)CsvTable<Prop>.GetRow(pBirthInfo.PropId).Type;
		// Only fixed props created with an action flash, using that action's time, limit and
		// speed.
		if(pBirthInfo.fix && pBirthInfo.actCreateProp != null)
		{
			AniFlash _flash = pObj.AddComponent<AniFlash>();
			_flash.StartFlash(pBirthInfo.actCreateProp.flashTime,pBirthInfo.actCreateProp.flashMax,pBirthInfo.actCreateProp.flashSpeed);
		}
		if(pCanGat == PropCanGat.SmallCoin && CoinObjDict.ContainsKey(pObj))
        {
			CoinObjDict[pObj] = false;
        }
		// The first time a prop lands under FixPropGroup it is recorded with its start distance,
		// and it is shown only if that distance is below PropBirth.m_Roadlen.
		if(pGroupTransform && pGroupTransform.name.Equals("FixPropGroup")
		   && FixObjDict.ContainsKey(pObj) == false)
		{
			FxObjInfo _info = new FxObjInfo();
			_info.roadLen = pBirthInfo.StartPos;
			_info.show = true;
			FixObjDict.Add(pObj,_info);
			if(_info.roadLen < PropBirth.m_Roadlen)
            {
				pObj.SetActive(true);
            }
			else
            {
				pObj.SetActive(false);
            }
		}
    }
	private static void SetPropInfo(GameObject pObj,object pArg)
	{
		// PropObject is added and filled only once, so a reused coin keeps the data set on its
		// first spawn.
		if(pObj.GetComponents<PropObject>().Length == 0)
		{
			pObj.AddComponent<PropObject>();
			pObj.GetComponent<PropObject>().PropHandleType = ((BirthGameObjectInfo)pArg).HandleType;
			pObj.GetComponent<PropObject>().value = ((BirthGameObjectInfo)pArg).PropValue;
			pObj.GetComponent<PropObject>().PropId = ((BirthGameObjectInfo)pArg).PropId;
			if(pObj.GetComponent<PropObject>().PropHandleType == (int)PropHandleEvent.Candy)
			{
				// Candy props are moved to a separate layer.
				pObj.layer = 16;
			}
			pObj.GetComponent<PropObject>().SetPropValue();
		}
	}

	private static bool GetIsAddObj()
	{
		// Returns false as soon as any coin is marked free, which tells BirthGameObject to reuse
		// one instead of loading.
		bool _result = true;
		foreach(KeyValuePair<GameObject,bool> _keyValue in CoinObjDict)
		{
			if(_keyValue.Value == true)
			{
				return _result = false;
			}
		}
		return _result;
	}
    #endregion
}
