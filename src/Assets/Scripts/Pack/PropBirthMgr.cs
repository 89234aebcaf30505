/*
 * Adds a PropBirthManager component to the main camera in Init and forwards its static fixed-prop
 * and release calls to that component, so Init must run before any of them.
 */
using UnityEngine;

public class PropBirthMgr : ManagerBase
{
    #region Instance

    public static PropBirthManager Instance = new PropBirthManager();

    #endregion

    public override void Init()
    {
        base.Init();
        m_propBirthMgr = Camera.main.gameObject.AddComponent<PropBirthManager>();
    }

    static PropBirthManager m_propBirthMgr;
    public static void SetFixProp(int pPropId, int pDistance)
    {
        PropFixData propFixData = new PropFixData(pPropId, pDistance);
        m_propBirthMgr.SetOnFixInfo(propFixData);
    }

    public static void SetFixProp(PropFixData pPropFixData)
    {
        m_propBirthMgr.SetOnFixInfo(pPropFixData);
    }

    //销毁所有道具
    public static void DestroyAllProps()
    {
        m_propBirthMgr.Release();
    }
}
