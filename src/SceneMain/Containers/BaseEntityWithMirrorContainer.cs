/*
 * Adds a second registry of 3D counterparts under Container3D, keyed by the same Guid as the 2D
 * entities. Create3DItem picks a template from Entity3DPrefab by GameObject name and spawns a
 * copy. RemoveItem removes both the 2D and 3D entries for an id. RemoveMirrorItem removes only the
 * 2D one, and Remove3DItem removes only the 3D one.
 */
using System;
using System.Collections.Generic;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace SceneMain.Containers
{
    public abstract class BaseEntityWithMirrorContainer<T3, T2> : BaseEntityContainer<T2>
        where T3 : UnityEngine.Object, IEntity3dPrefab
        where T2 : UnityEngine.Object, IEntityPrefabWithGameObject
    {
        public List<T3> Entity3DPrefab;
        public Transform Container3D;

        private readonly Dictionary<Guid, T3> _created3dEntities = new Dictionary<Guid, T3>();
        public Dictionary<Guid, T3> Created3dEntities => _created3dEntities;

        protected virtual T3 Create3DItem(string prefabName, Vector3 position, Guid unitId)
        {
            // Find returns null when no template name matches, so the next line then throws
            // NullReferenceException.
            T3 prewiewPrefab = Entity3DPrefab.Find(x => x.transform.gameObject.name == prefabName);
            // The template's own position acts as an offset: position (2,0,3) plus template
            // (0,0.5,0) gives (2,0.5,3), which is local to Container3D after SetParent.
            Vector3 instantiatePosition = position + prewiewPrefab.transform.position;

            T3 entity = Instantiate(prewiewPrefab, instantiatePosition, Quaternion.identity);
            entity.transform.SetParent(Container3D, false);
            // Add throws if this unit id already has a 3D entity.
            _created3dEntities.Add(unitId, entity);

            return entity;
        }

        public override void RemoveItem(Guid id)
        {
            base.RemoveItem(id);
            Remove3DItem(id);
        }

        public void RemoveMirrorItem(Guid id)
        {
            base.RemoveItem(id);
        }
        
        public void Remove3DItem(Guid id)
        {
            if (_created3dEntities.TryGetValue(id, out var prefab))
            {
                _created3dEntities.Remove(id);
                // Hides the object at once, since Destroy is deferred to the end of the frame.
                prefab.gameObject.SetActive(false);
                Destroy(prefab.gameObject);
            }
        }
        
    }
}
