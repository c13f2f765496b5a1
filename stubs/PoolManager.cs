// Stand-in for the PoolManager asset (PathologicalGames): a SpawnPool registers under its poolName
// on Awake; Spawn gives an active copy of a prefab under the pool, reusing a despawned one.
using System.Collections;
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
        public string poolName;
        readonly List<(Transform prefab, Transform copy)> copies = new List<(Transform, Transform)>();

        void Awake() => PoolManager.Pools[poolName] = this;

        public Transform Spawn(Transform prefab)
        {
            var copy = copies.Find(c => c.prefab == prefab && !c.copy.gameObject.activeSelf).copy;
            if (copy == null)
            {
                copy = Instantiate(prefab);
                copy.parent = transform;
                copies.Add((prefab, copy));
            }
            copy.gameObject.SetActive(true);
            return copy;
        }

        public void Despawn(Transform instance) => instance.gameObject.SetActive(false);

        public void Despawn(Transform instance, float seconds) => StartCoroutine(DespawnLater(instance, seconds));

        IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Despawn(instance);
        }
    }
}
