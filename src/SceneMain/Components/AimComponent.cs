/*
 * Links a scene object to an alive entity and registers it with AimObserver under the entity's Id.
 * Init binds it once, and destroying the object removes that registration, or logs an error if
 * Init never ran.
 */
using Bravator.Core.Domain.Interfaces;
using SceneMain.Messengers;
using UnityEngine;

namespace SceneMain.Components
{
    public class AimComponent : MonoBehaviour
    {
        private IAliveEntity _entity;
        public IAliveEntity Entity => _entity;

        public void Init(IAliveEntity entity)
        {
            // Later calls are ignored, so the first entity stays bound and is registered only
            // once.
            if(_entity is not null)
                return;
            
            _entity = entity;
            
            AimObserver.RegisterAim(_entity.Id, this);
        }

        public void OnDestroy()
        {
            if (_entity is not null)
            {
                AimObserver.RemoveAim(_entity.Id);
            }
            else
            {
                Debug.LogError("Alive Entity is NULL: " + gameObject.name);
            }
        }
    }
}
