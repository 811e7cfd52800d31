// Stand-in for PoolManager (PathologicalGames): SpawnPool components registered by pool name,
// prefab pools keyed by prefab name, Spawn/Despawn reusing deactivated instances.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

        static PoolManager()
        {
            Engine.resetHooks.Add(Pools.Clear);
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        /// <summary>
        /// preloadAmount and cullDespawned are stored but never read here: no instances are made
        /// ahead of time and despawned ones are never trimmed, whereas PoolManager preloads
        /// preloadAmount instances when a prefab pool is created and, with cullDespawned on,
        /// destroys surplus despawned instances.
        /// </summary>
        public int preloadAmount = 1;
        public bool cullDespawned;
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        /// <summary>Stand-in member: the prefabs the host gives the pool; each becomes a PrefabPool in Awake.</summary>
        public List<Transform> prefabs = new List<Transform>();
        public readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();
        readonly Dictionary<Transform, PrefabPool> spawned = new Dictionary<Transform, PrefabPool>();

        void Awake()
        {
            PoolManager.Pools[poolName] = this;
            foreach (var prefab in prefabs) CreatePrefabPool(new PrefabPool(prefab));
        }

        public void CreatePrefabPool(PrefabPool prefabPool) => prefabPools[prefabPool.prefab.name] = prefabPool;

        public Transform Spawn(string prefabName) => Spawn(prefabPools[prefabName]);

        public Transform Spawn(Transform prefab)
        {
            if (!prefabPools.TryGetValue(prefab.name, out var prefabPool)) CreatePrefabPool(prefabPool = new PrefabPool(prefab));
            return Spawn(prefabPool);
        }

        Transform Spawn(PrefabPool prefabPool)
        {
            prefabPool.despawned.RemoveAll(t => !t);
            Transform instance;
            if (prefabPool.despawned.Count == 0) instance = Instantiate(prefabPool.prefab, transform);
            else
            {
                instance = prefabPool.despawned[0];
                prefabPool.despawned.RemoveAt(0);
            }
            spawned[instance] = prefabPool;
            instance.gameObject.SetActive(true);
            Send(instance, "OnSpawned");
            return instance;
        }

        /// <summary>Deactivates the instance for reuse and puts it back under the pool.</summary>
        public void Despawn(Transform instance)
        {
            if (!spawned.TryGetValue(instance, out var prefabPool))
            {
                Debug.LogError(instance.name + " was not spawned by pool " + poolName);
                return;
            }
            spawned.Remove(instance);
            prefabPool.despawned.Add(instance);
            Send(instance, "OnDespawned");
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
        }

        public void Despawn(Transform instance, float seconds) => StartCoroutine(DespawnAfter(instance, seconds));

        IEnumerator DespawnAfter(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (IsSpawned(instance)) Despawn(instance);
        }

        public bool IsSpawned(Transform instance) => spawned.ContainsKey(instance);

        /// <summary>As Unity's SendMessage: every component of the instance that has the method, private or not.</summary>
        void Send(Transform instance, string message)
        {
            foreach (var c in instance.GetComponents<MonoBehaviour>())
            {
                var m = Engine.FindMethod(c.GetType(), message);
                if (m == null) continue;
                try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { this }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }
}
