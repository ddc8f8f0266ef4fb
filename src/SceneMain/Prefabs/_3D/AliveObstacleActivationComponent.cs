/*
 * Mirrors an alive entity's state onto this GameObject: the object is shown on restore and hidden
 * on destroy. The handlers are removed when Unity destroys the component.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using UnityEngine;

namespace SceneMain.Prefabs._3D
{
    public class AliveObstacleActivationComponent : MonoBehaviour
    {
        private IAliveEntity _entityWithAttributes;

        /// <summary>
        /// Must be called before the component is destroyed, because OnDestroy dereferences the
        /// entity.
        /// </summary>
        public void Init(IAliveEntity entityWithAttributes)
        {
            _entityWithAttributes = entityWithAttributes;
            _entityWithAttributes.OnRestored += OnEntityRestored;
            _entityWithAttributes.OnDestroyed += OnEntityDestroyed;
        }

        private void OnEntityRestored(object sender, EventArgs e)
        {
            gameObject.SetActive(true);
        }

        private void OnEntityDestroyed(object sender, EventArgs e)
        {
            gameObject.SetActive(false);
        }

        public void OnDestroy()
        {
            // Unsubscribes so the entity stops calling into a destroyed object.
            _entityWithAttributes.OnRestored -= OnEntityRestored;
            _entityWithAttributes.OnDestroyed -= OnEntityDestroyed;
        }
    }
}
