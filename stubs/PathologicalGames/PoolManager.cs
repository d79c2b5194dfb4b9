// Replacement for the PathologicalGames pool manager: named pools that reuse despawned instances
// of a prefab. Prefabs are engine assets, so the host registers each by name as a function that
// builds a new instance.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool
    {
        readonly List<(string prefab, Transform instance)> instances = new List<(string, Transform)>();

        public Transform Spawn(string prefabName)
        {
            var found = instances.FirstOrDefault(i => i.prefab == prefabName && i.instance != null && !i.instance.gameObject.activeSelf).instance;
            if (found != null)
            {
                found.gameObject.SetActive(true);
                return found;
            }
            if (!PoolManager.prefabs.TryGetValue(prefabName, out var build)) throw new ArgumentException("No prefab named '" + prefabName + "'.");
            var t = Engine.Build(build).transform;
            t.gameObject.SetActive(true);
            instances.Add((prefabName, t));
            return t;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            instance.parent = null;
        }
    }

    public class Pools : Dictionary<string, SpawnPool>
    {
        public new SpawnPool this[string key]
        {
            get { return TryGetValue(key, out var p) ? p : (base[key] = new SpawnPool()); }
        }
    }

    public static class PoolManager
    {
        public static readonly Pools Pools = new Pools();
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

        public static void RegisterPrefab(string name, Func<GameObject> build) { prefabs[name] = build; }
    }
}
