// Stand-in for PoolManager (PathologicalGames): a SpawnPool registers under its object's name; Spawn
// reuses a despawned instance of that prefab or instantiates it from Resources, and Despawn
// deactivates the instance, puts it back under the pool and keeps it for the next Spawn.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        private readonly List<Transform> m_despawned = new List<Transform>();

        private void Awake()
        {
            PoolManager.Pools[gameObject.name] = this;
        }

        private void OnDestroy()
        {
            PoolManager.Pools.Remove(gameObject.name);
        }

        public Transform Spawn(string prefabName)
        {
            Transform instance = m_despawned.Find(despawned => despawned.gameObject.name == prefabName);
            if (instance == null)
            {
                instance = Object.Instantiate(Resources.Load<GameObject>(prefabName), transform).transform;
            }
            m_despawned.Remove(instance);
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
            m_despawned.Add(instance);
        }
    }
}
