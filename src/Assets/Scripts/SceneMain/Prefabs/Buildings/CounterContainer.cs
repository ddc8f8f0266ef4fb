/*
 * Creates counter views above buildings that have counters and keeps them by entity Id.
 */
using Bravator.Core.Domain.Interfaces;
using System.Collections.Generic;
using UnityEngine;

namespace SceneMain.Prefabs
{
    public class CounterContainer : MonoBehaviour
    {
        public CounterPrefab Prefab;
        public readonly Dictionary<System.Guid, CounterPrefab> Counters = new Dictionary<System.Guid, CounterPrefab>();
        public SpriteRenderer CounterCellPrefab;

        public void InitCounters(ICounting caller, Transform container)
        {
            // Callers that are null or report no counter get no counter view.
            if (caller == null) return;
            if (!caller.HasCounter) return;
            // Placed one counter-cell height above the container and parented to it.
            var counter = Instantiate(Prefab, container.position + new Vector3(0, CounterCellPrefab.size.y), Quaternion.identity, container);
            counter.Init(caller);
            // Dictionary.Add throws on a repeated Id, after the duplicate counter has already been
            // instantiated.
            Counters.Add(caller.Id, counter);
        }
    }
}
