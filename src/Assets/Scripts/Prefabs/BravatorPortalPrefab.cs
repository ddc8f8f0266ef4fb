/*
 * Shows a domain portal on the map and tells its owner when the portal has finished. Init places
 * it, plays the Activate trigger and listens for the portal's OnPortalActivated event. That event
 * starts the Deactivate trigger. The animation-end event from the events component then raises
 * OnUsed, so the owner can take the object back for reuse.
 */
using System;
using Bravator.Core.Domain;
using SceneMain.Prefabs.Interfaces;
using Utils;
using Global;
using Bravator.Core.Domain.Interfaces;
using UnityEngine;

namespace SceneMain.Prefabs {
    public class BravatorPortalPrefab : EntityPrefab, IReusablePrefab {
        public event EventHandler<EventArgs> OnUsed;

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private AnimationEventsComponent _animationEventsComponent;

        private BravatorPortal _bravatorPortal;

        private void Awake() =>
            _animationEventsComponent.OnAnimationEnd += OnAnimationEnd;

        /// <summary>
        /// The OnPortalActivated subscription made here is removed only in StartDeactivation, which
        /// also clears the portal reference.
        /// </summary>
        public void Init(BravatorPortal bravatorPortal) {
            _bravatorPortal = bravatorPortal;

            transform.position = bravatorPortal.Location.ConvertToMapPoint();
            _animator.SetTrigger("Activate");

            _bravatorPortal.OnPortalActivated += StartDeactivation;
        }

        public void StartDeactivation() {
            _animator.SetTrigger("Deactivate");

            _bravatorPortal.OnPortalActivated -= StartDeactivation;
            _bravatorPortal = null;
        }

        public void OnAnimationEnd(object sender, EventArgs e) =>
            OnUsed?.Invoke(this, EventArgs.Empty);

        public override void OnDestroy() {
            base.OnDestroy();

            _animationEventsComponent.OnAnimationEnd -= OnAnimationEnd;
        }

    } // BravatorPortalPrefab
}
