/*
 * Turns fixed prop entries into placement records and spawns each one at an absolute road
 * distance. SetPropInfo and SetOneFixInfo fill one of two lists: records added with the add flag
 * go to m_TakeFixBirthList and the rest to m_PropFixBirthList. DoPropFixBirth later builds a
 * single-prop BirthGameObjectInfo and runs PropDispose.PropGroupType_0 as a coroutine on the
 * owning PropBirth component.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropFixBirth : PropBirthBase {

    #region declare parameter
    public List<PropFixBirthInfo> m_PropFixBirthList;
	public List<PropFixBirthInfo> m_TakeFixBirthList;
	#endregion
    #region public function
	public PropFixBirth(PropBirth pBirth)
    {
        Init();
        m_PropBirth = pBirth;
        m_PropFixBirthList = new List<PropFixBirthInfo>();
		m_TakeFixBirthList = new List<PropFixBirthInfo>();
    }
    public override void SetPropInfo(object[] pArgs)
    {
        // pArgs[0] must be a PropFix; each of its entries is queued through SetOneFixInfo without
        // the add flag.
        List<PropFixData> pPropFixList = ((PropFix)pArgs[0]).fixBirthList;
        for (int i = 0; i < pPropFixList.Count; i++)
        {
            SetOneFixInfo(pPropFixList[i]);
        }
    }
	public void SetOneFixInfo(PropFixData pPropFixData,int pRoad = -1,bool pAdd = false,ActCreateProp pActCreateProp = null)
    {
        PropFixBirthInfo _info = new PropFixBirthInfo();
        //pArg为Json类
        _info.PropId = pPropFixData.PropId;
        _info.PropDis = pPropFixData.PropDis;
        
        Prop _prop = CsvTable<Prop>.GetRow(_info.PropId);
		// An id missing from the Prop table is logged and dropped, so nothing is queued for it.
		if(_prop == null)
		{
			Debug.LogWarning("can not find prop of " + _info.PropId);
			return;
		}
        int _ModelId = _prop.ModelId;
		_info.StartPos = _info.StartRoadPos;
        _info.PropAssetPath = CsvTable<Model>.GetRow(_ModelId).AssetPath;
        _info.PropName = CsvTable<Prop>.GetRow(_info.PropId).PropName;
        _info.PropScale = CsvTable<Model>.GetRow(_ModelId).Scale;
        _info.PropPosY = 0.2f;
        _info.PropRotation = new Vector3(-90, 0, 0);
        _info.IsRotate = CsvTable<Prop>.GetRow(_info.PropId).IsRotate;
        _info.isOffset = CsvTable<Prop>.GetRow(_info.PropId).BirthType;
        _info.HandleType = CsvTable<Prop>.GetRow(_info.PropId).HandleType;
        _info.PropValue = CsvTable<Prop>.GetRow(_info.PropId).Value;
		// Defaults to -1 when no road is given; with the fix flag set, GetLand returns this value
		// as the sideways offset.
		_info.RoadOffset = pRoad;
		_info.actCreateProp = pActCreateProp;
		if(pAdd == false)
		{
	        m_PropFixBirthList.Add(_info);
		}
		else
        {
			m_TakeFixBirthList.Add(_info);
        }
    }
	public void DoPropFixBirth(PropFixBirthInfo pBirthInfo)
	{
		// Overwrites the cursor with PropDis, so a fixed prop always lands at that absolute
		// distance: PropDis 250 places it at road distance 250, whatever StartPos held.
		pBirthInfo.StartPos = pBirthInfo.PropDis;
		BirthGameObjectInfo _info = new BirthGameObjectInfo();
		_info.PropCount = 1;
		_info.PropId = pBirthInfo.PropId;
		_info.StartPos = (int)pBirthInfo.StartPos;
		_info.PropRotation = pBirthInfo.PropRotation;
		_info.PropPosY = pBirthInfo.PropPosY;
		_info.PropScale = pBirthInfo.PropScale;
		_info.IsOffset = pBirthInfo.isOffset;
		_info.IsRotate = pBirthInfo.IsRotate;
		_info.PropAssetPath = pBirthInfo.PropAssetPath;
		_info.PropName = pBirthInfo.PropName;
        _info.HandleType = pBirthInfo.HandleType;
        _info.PropValue = pBirthInfo.PropValue;
		_info.Parent = pBirthInfo.parent;
		// Marks the record as fixed, so GetLand uses roadOffset and SetPropVec may add the flash
		// effect.
		_info.fix = true;
		_info.roadOffset = pBirthInfo.RoadOffset;
		_info.actCreateProp = pBirthInfo.actCreateProp;
		m_PropBirth.StartCoroutine(PropDispose.PropGroupType_0(_info));
	}
    #endregion
}
