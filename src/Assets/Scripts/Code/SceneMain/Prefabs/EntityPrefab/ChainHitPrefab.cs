/*
 * Renders one in-flight chain hit as a pooled particle object that follows the domain chain hit
 * each frame. Activate binds the hit, subscribes to its destroyed event, snaps the view into
 * place, recolours the particles if the element changed and enables the object. When the hit is
 * destroyed, the prefab stops updating, unsubscribes, raises OnUsed and disables itself.
 */
using System;
using System.Collections.Generic;
using Global;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.ChainHit;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using Utils;
using Utils.Extensions;


namespace SceneMain.Prefabs
{
    public class ChainHitPrefab : EntityPrefab, IReusablePrefab
    {
        public event EventHandler<EventArgs> OnUsed;
        public List<ParticleSystem> Particles;
        
        /// <summary>
        /// Map-space Y shift added to the target point, so the effect sits slightly below the
        /// target's aim position.
        /// </summary>
        private const float ChainHitYOffset = -0.2f;

        private IChainHit _chainHit;

        private bool _deactivating;

        private ElementCode _currentElement;

        public Guid ChainHitId => _chainHit.Id;

        public void Activate(IChainHit chainHit)
        {
            _chainHit = chainHit;
            _chainHit.OnChainHitDestroyed += ChainHitDestroyed;
            _deactivating = false;

            UpdateView();

            var element = chainHit.Element.Code;
            // Particle colours are reapplied only when the element differs from the last one
            // applied, so reuse with the same element skips the recolour.
            if (_currentElement != element)
            {
                ChangeElementView(element);
            }

            foreach (var particle in Particles)
            {
                particle.Clear();
            }

            gameObject.SetActive(true);
        }

        public void Update()
        {
            if (_deactivating == false)
            {
                UpdateView();
            }
        }

        private void UpdateView()
        {
            if (_chainHit.CurrentTarget == null)
            {
                return;
            }

            var targetPosition = Map2DHelper.ConvertToMap(_chainHit.CurrentTarget.AimPosition.ToVector3()) + new Vector2(0, ChainHitYOffset);

            // When the hit is already at the target, or there is no positive duration to divide
            // by, the view snaps straight to the target.
            if (_chainHit.Position == _chainHit.CurrentTarget.AimPosition || _chainHit.FlyDuration <= 0)
            {
                transform.position = targetPosition;

                return;
            }

            var startPosition = Map2DHelper.ConvertToMap(_chainHit.Position.ToVector3());

            // Example: FlyDuration 0.5 and CurrentFlyTime 0.5 give t = 0, the start point;
            // CurrentFlyTime 0.125 gives t = 0.75, three quarters of the way to the target.
            var parameterT = 1f - _chainHit.CurrentFlyTime / _chainHit.FlyDuration;

            transform.position = Vector3.Lerp(startPosition, targetPosition, parameterT);
        }


        private void ChainHitDestroyed(object sender, EventArgs e)
        {
            // Set first, so Update stops moving the object while it is torn down.
            _deactivating = true;
            _chainHit.OnChainHitDestroyed -= ChainHitDestroyed;

            OnUsed?.Invoke(this, EventArgs.Empty);

            gameObject.SetActive(false);
        }

        private void ChangeElementView(ElementCode element)
        {
            var elementModel = GameDataManager.Instance.Elements.GetItem(element);
            var mainColor = elementModel.Color;
            var altColor = elementModel.AltColor;

            foreach (var particle in Particles)
            {
                particle.UpdateViewToElement(mainColor, altColor);
            }

            _currentElement = element;
        }
    }
}
