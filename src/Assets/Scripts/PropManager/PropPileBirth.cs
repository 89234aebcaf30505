/*
 * Places piles of several props along a stretch of road. SetPropInfo builds one record per prop
 * id, and DoPropPileBirth walks the road length recursively. Each slot rolls PropProb, draws a
 * pile size from PropNumProb, checks that the whole pile fits, and starts a PropDispose coroutine
 * that lays the pile out straight or zigzag. Unlike the normal birth there is no spawn cap; only
 * the road length ends the walk.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropPileBirth : PropBirthBase
{
    #region declare parameter
    public Dictionary<int,PropPileBirthInfo> m_PropPileBirthDict;
    #endregion
    #region public function
    public PropPileBirth(PropBirth pBirth)
    {
        Init();
        m_PropBirth = pBirth;
        m_PropPileBirthDict = new Dictionary<int,PropPileBirthInfo>();
    }
    public override void SetPropInfo(object[] pArgs)
    {
        // pArgs[0] must be a PropPile; a repeated prop id makes Dictionary.Add throw.
        List<PropPileData> pPropPileList = ((PropPile)pArgs[0]).propPileList;
        for (int i = 0; i < pPropPileList.Count; i++)
        {
            PropPileBirthInfo _info = new PropPileBirthInfo();
            //pArg为Json类
            _info.PropId = pPropPileList[i].propId;
            _info.PropDis = pPropPileList[i].propDis;
            _info.PropProb = pPropPileList[i].propProb;
            _info.PropNumProb = pPropPileList[i].propNumProb;
            int _ModelId = CsvTable<Prop>.GetRow(_info.PropId).ModelId;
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
            m_PropPileBirthDict.Add(_info.PropId, _info);
        }
    }
    public void DoPropPileBirth(float pRoadLen, PropPileBirthInfo pBirthInfo)
    {
        // A zero or negative interval returns at once, which keeps the recursion from looping
        // without consuming length.
        if (pBirthInfo.PropDis > 0)
        {
            Dictionary<bool,int> _CreateOrNotDict = new Dictionary<bool, int>()
            {
                {true, pBirthInfo.PropProb},
                {false, 100 - pBirthInfo.PropProb}
            };
            bool _CreateOrNot = PropDispose.GetProbabilityInt(_CreateOrNotDict);
            if (_CreateOrNot)
            {
                int _count = PropDispose.GetProbabilityDict(pBirthInfo.PropNumProb);
                // A pile of n props spans its lead-in PropDis plus n-1 CoinLen gaps, so n 3 with
                // PropDis 20 needs 20 + 2*CoinLen, and that must be strictly shorter than what is
                // left.
                float _nextPropLen = (_count - 1) * PropDispose.CoinLen + pBirthInfo.PropDis;
                if (_nextPropLen < pRoadLen)
                {
                    pRoadLen -= _nextPropLen;
                    // The cursor moves to the first prop before spawning and past the last one
                    // afterwards, so the next pile measures its gap from the end of this pile.
                    pBirthInfo.StartPos += pBirthInfo.PropDis;
					
					BirthGameObjectInfo _info = new BirthGameObjectInfo();
					_info.PropId = pBirthInfo.PropId;
					
					_info.PropCount = _count;
					_info.StartPos = (int)pBirthInfo.StartPos;
					_info.PropRotation = pBirthInfo.PropRotation;
					_info.PropScale = pBirthInfo.PropScale;
					_info.IsOffset = pBirthInfo.isOffset;
					_info.IsRotate = pBirthInfo.IsRotate;
					_info.PropAssetPath = pBirthInfo.PropAssetPath;
					_info.PropName = pBirthInfo.PropName;
					_info.PropPosY = pBirthInfo.PropPosY;
					_info.HandleType = pBirthInfo.HandleType;
					_info.PropValue = pBirthInfo.PropValue;
					_info.Parent = pBirthInfo.parent;
					_info.fix = false;
					// Five-prop piles are always a straight line; other sizes pick straight or
					// zigzag with equal chance.
					if(_count == 5)
                    {
						m_PropBirth.StartCoroutine(PropDispose.PropGroupType_0(_info));
                    }
					else
                    {
                        int _type = Random.Range(0, 2);
                        if (_type == 0)
                        {
							m_PropBirth.StartCoroutine(PropDispose.PropGroupType_0(_info));
                        }
                        else if(_type == 1)
                        {
							// k 4 splits the pile into quarters that alternate between the start
							// lane and a side offset of 3 units.
							m_PropBirth.StartCoroutine(PropDispose.PropGroupType_1(_info,4));
                        }
                    }			
                    pBirthInfo.StartPos += (_count - 1) * PropDispose.CoinLen;
                    DoPropPileBirth(pRoadLen, pBirthInfo);
                }
                else
                {
                    pBirthInfo.LesRoadLen = pRoadLen;
                }
            }
            else
            {
                // A failed roll skips one PropDis slot; an exact fit still advances here, unlike
                // the strict test on the spawn branch.
                if (pRoadLen >= pBirthInfo.PropDis)
                {
                    pRoadLen -= pBirthInfo.PropDis;
                    pBirthInfo.StartPos += pBirthInfo.PropDis;
                    DoPropPileBirth(pRoadLen, pBirthInfo);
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
