// Stand-in for the PoolManager pool library (PathologicalGames): named pools that reuse despawned instances.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        // Called by the engine's Reset: every pool is forgotten.
        internal static void Clear()
        {
            Pools.Clear();
        }
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(poolName, out pool))
                    throw new KeyNotFoundException("No pool named '" + poolName + "'.");
                return pool;
            }
        }

        public SpawnPool Create(string poolName)
        {
            var pool = new SpawnPool(poolName);
            pools[poolName] = pool;
            return pool;
        }

        internal void Clear()
        {
            pools.Clear();
        }
    }

    /// <summary>
    /// A plain object made by Create, not a component on its own GameObject as in PoolManager, so
    /// spawned instances are not parented under the pool and there is no preloading or instance
    /// limit.
    /// </summary>
    public class SpawnPool
    {
        class PrefabPool
        {
            public Func<Transform> make;
            public readonly List<Transform> spawned = new List<Transform>();
            public readonly List<Transform> despawned = new List<Transform>();
        }

        readonly Dictionary<string, PrefabPool> prefabs = new Dictionary<string, PrefabPool>();

        public string poolName { get; private set; }

        internal SpawnPool(string poolName)
        {
            this.poolName = poolName;
        }

        // Host hook: registers how to make a new instance of the prefab with that name.
        public void AddPrefab(string prefabName, Func<Transform> make)
        {
            PrefabPool prefab;
            if (!prefabs.TryGetValue(prefabName, out prefab))
            {
                prefab = new PrefabPool();
                prefabs[prefabName] = prefab;
            }
            prefab.make = make;
        }

        public Transform Spawn(string prefabName)
        {
            return SpawnAt(prefabName, null, null);
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            return SpawnAt(prefabName, pos, rot);
        }

        // Reuses a despawned instance of the prefab or makes a new one, places it when a position
        // is given, then activates it.
        Transform SpawnAt(string prefabName, Vector3? pos, Quaternion? rot)
        {
            PrefabPool prefab;
            if (!prefabs.TryGetValue(prefabName, out prefab))
                throw new KeyNotFoundException("Pool '" + poolName + "' has no prefab named '" + prefabName + "'.");

            prefab.despawned.RemoveAll(t => t == null);
            Transform inst;
            if (prefab.despawned.Count > 0)
            {
                inst = prefab.despawned[0];
                prefab.despawned.RemoveAt(0);
            }
            else
            {
                inst = prefab.make();
            }
            prefab.spawned.Add(inst);
            if (pos.HasValue) inst.position = pos.Value;
            if (rot.HasValue) inst.rotation = rot.Value;
            // Activation is all that happens here; PoolManager by default also broadcasts
            // OnSpawned to the instance, which this stub never sends.
            inst.gameObject.SetActive(true);
            return inst;
        }

        // Deactivates the instance and keeps it for reuse; an instance not spawned here is ignored.
        public void Despawn(Transform instance)
        {
            if ((object)instance == null) return;
            foreach (var prefab in prefabs.Values)
            {
                if (prefab.spawned.Remove(instance))
                {
                    if (instance == null) return;
                    instance.gameObject.SetActive(false);
                    prefab.despawned.Add(instance);
                    return;
                }
            }
        }

        public void DespawnAll()
        {
            var all = new List<Transform>();
            foreach (var prefab in prefabs.Values)
                all.AddRange(prefab.spawned);
            foreach (var instance in all)
                Despawn(instance);
        }
    }
}
