/*
 * Loads an effect asset asynchronously, then creates it under a given parent with the requested
 * position and a uniform scale. CreateEffect packs its arguments into the load call and
 * OnFinishLoadEffect reads them back by index. m_Effect keeps only the most recently created
 * instance, and EffectObj returns it.
 */
using UnityEngine;

public class EffectManager : ManagerBase
{
    public static EffectManager Instance = new EffectManager();

    //特效
    private GameObject m_Effect;

    public override void Init()
    {
    }

    public void CreateEffect(string pEffectPath, Transform pPtransform, Vector3 pLPos, float pFxScale, float pFxRotation, float pFxLPos, int pType, int pNpcId = -1)
    {
        // The trailing arguments reach OnFinishLoadEffect as pArgs in this order: index 0 is the
        // parent, 1 the position, 2 the scale, 5 the type and 6 the NPC id.
        AssetManager.LoadAsync(this, pEffectPath, OnFinishLoadEffect, (int)AssetType.FullPath, pPtransform, pLPos, pFxScale, pFxRotation, pFxLPos, pType, pNpcId);//特效跟随NPC删除
    }

    void OnFinishLoadEffect(AssetResout pAssetResout, params object[] pArgs)
    {
        int npcId = (int)pArgs[6];
        // A non-negative NPC id whose NPC object is gone ends the load without creating anything.
        if (npcId >= 0 && NPCManager.GetNpcObject(npcId) == null) return;

        m_Effect = pAssetResout.CreateGameObject();
        if (m_Effect == null)
        {
            Debug.LogError("can not find effect of " + pAssetResout.assetPath);

            return;
        }

        Transform parent = (Transform)pArgs[0];
        if (parent == null)
        {
            Debug.LogError("effect parent transform is null");

            return;
        }

        m_Effect.transform.parent = parent;
        // A type of 0 places the effect relative to the parent; any other value treats the
        // position as a world position.
        if ((int)pArgs[5] == 0)
        {
            m_Effect.transform.localPosition = (Vector3)pArgs[1];
        }
        else
        {
            m_Effect.transform.position = (Vector3)pArgs[1];
        }

        m_Effect.transform.rotation = parent.rotation;
        m_Effect.transform.localScale = Vector3.one * (float)pArgs[2];
    }

    public GameObject EffectObj()
    {
        return m_Effect;
    }
}
