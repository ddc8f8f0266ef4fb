/*
 * Base MonoBehaviour for scene entities. Each instance gets a fresh Guid, and equality with any
 * IEntity compares only that Id. A disposing flag is cleared by Init and set by Deactivate, which
 * OnDestroy also calls.
 */
using System;
using Assets.Scripts.SceneMain.Prefabs.Interfaces;
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
namespace Global {
    public abstract class EntityPrefab : MonoBehaviour, IEntityPrefabWithGameObject {
        private bool _isDisposing;

        public Guid Id { get; set; } = Guid.NewGuid();
        public bool IsDisposing => _isDisposing;

        public bool Equals(IEntity other) {
            return other != null && Id == other.Id;
        }

        public virtual void Init() {
            _isDisposing = false;
        }

        public virtual void Deactivate() {
            _isDisposing = true;
        }

        public virtual void OnDestroy() {
            Deactivate();
        }

        /// <summary>
        /// Explicit implementations expose the component's own gameObject and transform through
        /// IGameObject.
        /// </summary>
        GameObject IGameObject.gameObject => gameObject;
        Transform IGameObject.transform => transform;
    }
}
