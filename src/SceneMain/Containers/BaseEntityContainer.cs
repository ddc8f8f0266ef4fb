/*
 * Keeps a registry of instantiated 2D entity prefabs keyed by Guid, all parented under Container.
 * Subclasses call CreateItem, which loads a prefab by name through PrefabBundleLoader, spawns it
 * and records it. RemoveItem drops the record and then deactivates and destroys the object. The
 * indexer throws KeyNotFoundException for an unknown id. ActiveEntities yields only entries whose
 * GameObject is activeSelf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using Utils;

namespace SceneMain.Containers
{
    public abstract class BaseEntityContainer<T2> : MonoBehaviour where T2 : UnityEngine.Object, IEntityPrefabWithGameObject
    {
        public Transform Container;

        private readonly Dictionary<Guid, T2> _createdEntities = new Dictionary<Guid, T2>();

        public T2 this[Guid id] => _createdEntities[id];
        public IEnumerable<T2> ActiveEntities => _createdEntities.Values.Where(x => x.gameObject.activeSelf);

        protected T2 CreateItem(string prefabName, Guid id, Vector3 position)
        {
            T2 entity = Instantiate(PrefabBundleLoader.GetPrefab<T2>(prefabName), position, Quaternion.identity);
            // With worldPositionStays false, the spawn position ends up as the local position
            // inside Container.
            entity.transform.SetParent(Container, false);
            // Add throws on a duplicate id after the object already exists.
            _createdEntities.Add(id, entity);

            return entity;
        }

        public virtual void RemoveItem(Guid id)
        {
            if (_createdEntities.TryGetValue(id, out var prefab))
            {
                _createdEntities.Remove(id);
                // Hiding it first makes it vanish at once, because Destroy only takes effect at
                // the end of the frame.
                prefab.gameObject.SetActive(false);
                Destroy(prefab.gameObject);
            }
        }
    }
}
