// Stand-in for PoolManager (Path-o-logical Games): PoolManager.Pools by name (a pool is made on first ask
// unless a SpawnPool on a GameObject of that name registered itself), SpawnPool.Spawn (an active clone of
// the prefab under the pool) and Despawn (deactivates), and the pool's prefabs by name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        private Dictionary<string, SpawnPool> m_Pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string pPoolName]
        {
            get
            {
                SpawnPool pool;
                if (!m_Pools.TryGetValue(pPoolName, out pool) || pool == null)
                {
                    pool = new GameObject(pPoolName).AddComponent<SpawnPool>();
                    m_Pools[pPoolName] = pool;
                }
                return pool;
            }
        }

        internal void Add(SpawnPool pPool)
        {
            m_Pools[pPool.gameObject.name] = pPool;
        }
    }

    // Null for a name that no prefab of the pool has.
    public class PrefabsDict
    {
        private Dictionary<string, Transform> m_Prefabs = new Dictionary<string, Transform>();

        public Transform this[string pPrefabName]
        {
            get
            {
                Transform prefab;
                m_Prefabs.TryGetValue(pPrefabName, out prefab);
                return prefab;
            }
        }

        internal void Add(Transform pPrefab)
        {
            m_Prefabs[pPrefab.name] = pPrefab;
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public PrefabsDict prefabs = new PrefabsDict();

        private void Awake()
        {
            PoolManager.Pools.Add(this);
        }

        public Transform Spawn(Transform pPrefab)
        {
            prefabs.Add(pPrefab);
            GameObject clone = (GameObject)Object.Instantiate(pPrefab.gameObject);
            clone.transform.parent = transform;
            clone.SetActive(true);
            return clone.transform;
        }

        public void Despawn(Transform pInstance)
        {
            pInstance.gameObject.SetActive(false);
        }
    }
}
