/*
 * Pools ChainHitPrefab objects. GetItem reuses a stored instance or creates one under
 * UndergroundStorage, activates it with the chain hit and registers it by the hit's id. ReturnItem
 * moves it back to the store. An instance is either stored or registered as active, never both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.ChainHit;
using SceneMain.Prefabs;
using UnityEngine;
using Utils;

namespace SceneMain.Containers
{
    public class ChainHitContainer : MonoBehaviour
    {
        [SerializeField] private ChainHitPrefab _prefab;

        public Transform UndergroundStorage;

        private readonly HashSet<ChainHitPrefab> _storedItems = new HashSet<ChainHitPrefab>();
        /// <summary>
        /// Keyed by IChainHit.Id, while ReturnItem looks instances up by their ChainHitId, so the
        /// two must agree.
        /// </summary>
        private readonly Dictionary<Guid, ChainHitPrefab> _activatedItems = new Dictionary<Guid, ChainHitPrefab>();

        public ChainHitPrefab GetItem(IChainHit chainHit)
        {
            ChainHitPrefab result;
            
            if (_storedItems.Count > 0)
            {
                // A HashSet has no defined order, so any stored instance may be picked.
                result = _storedItems.First();
                _storedItems.Remove(result);
            }
            else
            {
                result = CreateChainHit(chainHit);
            }
            
            result.Activate(chainHit);
            // Add throws ArgumentException if a chain hit with the same id is already active.
            _activatedItems.Add(chainHit.Id, result);
            
            return result;
        }

        public void ReturnItem(ChainHitPrefab chainHitPrefab)
        {
            Guid id = chainHitPrefab.ChainHitId;

            if (_activatedItems.ContainsKey(id))
            {
                _activatedItems.Remove(id);
                _storedItems.Add(chainHitPrefab);
            }
            else
            {
                // Returning an instance twice, or one never handed out, throws here.
                throw new Exception($"Try return not activated item with id {id}");
            }
        }

        private ChainHitPrefab CreateChainHit(IChainHit chainHit)
        {
            var result = Instantiate(_prefab, UndergroundStorage);
            // Only new instances are placed at the current target's aim point; reused instances
            // are not moved here.
            result.transform.position = chainHit.CurrentTarget.AimPosition.ToVector3().ConvertToMap();
            
            return result;
        }
    }
}
