/*
 * Static front end for prop spawning. Init must run once before any other call, because it creates
 * the object list and attaches a PropBirth component to the main camera. Every static method then
 * forwards to that one component.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 *FileName:         PBManager.cs.
 *DateTime:         2014-09-13.
 *ClassDesc:        道路与道路终点物体管理类.
 */
public class PBManager : ManagerBase
{
    public static PBManager Instance = new PBManager();
    #region declare parameter
	private static PropBirth m_PropBirth;
	public static List<GameObject> FixPropObjList;
	#endregion
	#region public function
    //创建初始化函数;
	public override void Init()
    {
        base.Init();//初始化基类.
		FixPropObjList = new List<GameObject>();
		m_PropBirth = Camera.main.gameObject.AddComponent<PropBirth>();
    }

	public static void SetFixProp(int pPropId,int pDistance)
    {
		PropFixData _birthInfo = new PropFixData(pPropId,pDistance);
		m_PropBirth.SetOneFixInfo(_birthInfo);
    }

	public static void BirthOneProp(int pPropId,int pDistance,int pRoad,ActCreateProp pActCreate)
    {
		PropFixData _birthInfo = new PropFixData(pPropId,pDistance);
		// Unlike SetFixProp, this also passes a road offset, the add flag and a creation action,
		// then asks PropBirth to spawn at once.
		m_PropBirth.SetOneFixInfo(_birthInfo,pRoad,true,pActCreate);
		m_PropBirth.BirthOneProp();
    }

	public static void SetFixProp(PropFixData pPropFixData)
	{
		m_PropBirth.SetOneFixInfo(pPropFixData);
	}

	public static void DestroyAllProps()
    {
        // Only the list is cleared here; the rest of the teardown is left to PropBirth.Release.
        FixPropObjList.Clear();
		m_PropBirth.Release();
    }


	public static void BreakRoadObj()
    {
		m_PropBirth.BreakRoad();
    }
    
    #endregion
    #region private function

    #endregion
    #region callback function


    #endregion
}
