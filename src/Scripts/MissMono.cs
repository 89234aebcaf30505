/*
 * Loads an Effect-table effect when the component starts, attaches it to the dantou1 child of
 * MissObj and then starts MissMove's movement.
 */
using UnityEngine;

public class MissMono : MonoBehaviour {

    /// <summary>
    /// Row id in the Effect table; it must be set before Start runs.
    /// </summary>
    public int EffectId;
    public GameObject MissObj;
    public MissileObj MissMove;
    GameObject m_EffectObj;
	// Use this for initialization
	void Start () {        
        BirthFx();
	}

    /// <summary>
    /// 生成特效
    /// </summary>
    void BirthFx()
    {
        string file = CsvTable<Effect>.GetRow(EffectId).AssetPath;
        AssetManager.LoadAsync(this, file, FinishBirthFx, AssetGroup.SceneElement);
    }
    void FinishBirthFx(AssetResout pAssetResout, params object[] pArgs)
    {
        // Only the first completed load creates an effect; later callbacks leave the existing one
        // in place.
        if (m_EffectObj == null)
        {
            m_EffectObj = pAssetResout.CreateGameObject();
            if (m_EffectObj != null)
            {
                m_EffectObj.transform.parent = MissObj.transform.FindChild("dantou1");
                m_EffectObj.transform.localPosition = Vector3.zero;
                m_EffectObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
                m_EffectObj.transform.localScale = Vector3.one;                
                MissMove.MissMove();
            }
        }
    }
}
