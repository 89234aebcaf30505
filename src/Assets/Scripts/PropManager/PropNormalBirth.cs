/*
 * Places single props at even intervals along a stretch of road, each slot passing a percent roll.
 * SetPropInfo builds one record per prop id from the loaded data and the Prop and Model tables.
 * DoPropNormalBirth then walks the given road length recursively, advancing the record's StartPos
 * cursor and spawning through PropDispose coroutines until the length or the record's spawn cap
 * runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropNormalBirth : PropBirthBase {

    #region declare parameter
    public Dictionary<int,PropNormalBirthInfo> m_PropNormalBirthDict;
    #endregion
    #region public function
    public PropNormalBirth(PropBirth pBirth)
    {
        Init();
        m_PropBirth = pBirth;
        m_PropNormalBirthDict = new Dictionary<int, PropNormalBirthInfo>();
    }
    public override void SetPropInfo(object[] pArgs)
    {
        List<PropNormalData> pPropNormalList = ((PropNormal)pArgs[0]).propBirthList;
        for (int i = 0; i < pPropNormalList.Count; i++)
        {
            PropNormalBirthInfo _info = new PropNormalBirthInfo();
            //pArg为Json类
            _info.PropId = pPropNormalList[i].propId;
            _info.PropDis = pPropNormalList[i].propDis;
            _info.PropProb = pPropNormalList[i].propProb;
            _info.PropCount = pPropNormalList[i].propCount;
            _info.CurCount = 0;
            int _ModelId = CsvTable<Prop>.GetRow(_info.PropId).ModelId;
            _info.StartPos = _info.StartRoadPos;
            _info.PropAssetPath = CsvTable<Model>.GetRow(_ModelId).AssetPath;
            _info.PropName = CsvTable<Prop>.GetRow(_info.PropId).PropName;
            _info.PropScale = CsvTable<Model>.GetRow(_ModelId).Scale;
            _info.PropPosY = 0.2f;
            _info.PropRotation = new Vector3(-90, 90, 0);
            _info.IsRotate = CsvTable<Prop>.GetRow(_info.PropId).IsRotate;
            _info.isOffset = CsvTable<Prop>.GetRow(_info.PropId).BirthType;
            _info.HandleType = CsvTable<Prop>.GetRow(_info.PropId).HandleType;
            _info.PropValue = CsvTable<Prop>.GetRow(_info.PropId).Value;
            // Dictionary.Add throws if the same prop id appears twice in the list.
            m_PropNormalBirthDict.Add(_info.PropId, _info);
        }
    }

	
	public void DoPropNormalBirth(float pRoadLen,PropNormalBirthInfo pBirthInfo)
	{
		
        // A zero or negative interval would never consume road length, so the method stops here
        // before the recursion could run forever.
        if (pBirthInfo.PropDis <= 0)
            return;

        // A PropCount of -1 lifts the cap; once the cap is reached the call returns without
        // touching LesRoadLen.
        if(pBirthInfo.CurCount < pBirthInfo.PropCount || pBirthInfo.PropCount == -1)
        {
            // The weights give a PropProb-in-100 chance to spawn, so PropProb 30 yields true on 30
            // of the 100 equally likely draws.
            Dictionary<bool,int> _CreateOrNotDict = new Dictionary<bool, int>()
            {
                {true, pBirthInfo.PropProb},
                {false, 100 - pBirthInfo.PropProb}
            };
            bool _CreateOrNot =  PropDispose.GetProbabilityInt(_CreateOrNotDict);
           
            if (_CreateOrNot)
            {
                float _nextPropLen = pBirthInfo.PropDis; 
                // Trace with pRoadLen 100, PropDis 30 and every roll true: props spawn at cursor
                // +30, +60 and +90, leaving 10, which fails the strict test and is stored in
                // LesRoadLen.
                if (_nextPropLen < pRoadLen)
				{
					pRoadLen -= _nextPropLen;
                    pBirthInfo.StartPos += pBirthInfo.PropDis;
					BirthGameObjectInfo _info = new BirthGameObjectInfo();
					_info.PropCount = 1;
					_info.PropId = pBirthInfo.PropId;
					// The float cursor is truncated, so 45.7 becomes 45.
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
					_info.fix = false;
					m_PropBirth.StartCoroutine(PropDispose.PropGroupType_0(_info));
                    pBirthInfo.CurCount++;
                    DoPropNormalBirth(pRoadLen, pBirthInfo);
                }
                else
                {
                    pBirthInfo.LesRoadLen = pRoadLen;
                }
            }
			else
            {
				// On a failed roll the slot is skipped without spawning; here an exact fit
				// (remaining equal to PropDis) still advances, unlike the spawn branch.
				if(pRoadLen >= pBirthInfo.PropDis)
                {
					float _length = pRoadLen > pBirthInfo.PropDis ? pBirthInfo.PropDis : pRoadLen;
					pRoadLen -= _length;
					pBirthInfo.StartPos += _length;
					DoPropNormalBirth(pRoadLen, pBirthInfo);
                }
				else
                {
                    pBirthInfo.LesRoadLen = pRoadLen;
                }
            }
        }
	}
    #endregion
}
