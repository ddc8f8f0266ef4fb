/*
 * Shows a connector post at a map corner while at least one neighbouring fence is alive. It counts
 * alive fences: adding or restoring an alive fence increments the count, and destroying one
 * decrements it. The step from 0 to 1 moves the post to its corner, and the step from 1 to 0 moves
 * it to the hidden position. Deactivate unsubscribes and resets the count for pooled reuse.
 */
using System;
using System.Collections.Generic;
using Global;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs
{
    public class FenceConnectorPrefab : EntityPrefab
    {
        private readonly List<Building> _fences = new List<Building>();
        private int _activeFences;
        private Vector2 _position;
        
        public void Init(Corner corner, Building fence)
        {
            Init();

            _position = Map2DHelper.ConvertToMap(corner.ToV3());

            AddNbrFence(fence);
        }

        public void AddNbrFence(Building fence)
        {
            _fences.Add(fence);

            // Fences that are not alive when added are still tracked and subscribed, so a later
            // restore counts them.
            if (fence.AliveState == AliveState.Alive)
            {
                IncreaseConnectedFenceCount();
            }

            fence.OnDestroyed += FenceOnDestroyed;
            fence.OnRestored += FenceOnRestored;
        }

        private void FenceOnRestored(object sender, EventArgs e)
        {
            IncreaseConnectedFenceCount();
        }

        private void FenceOnDestroyed(object sender, EventArgs e)
        {
            DecreaseConnectedFenceCount();
        }

        private void IncreaseConnectedFenceCount()
        {
            _activeFences++;

            if (_activeFences == 1)
            {
                Show();
            }
        }

        private void DecreaseConnectedFenceCount()
        {
            // The guard keeps the count from going below zero. Example: with two alive fences,
            // destroying one leaves 1 and the post stays; destroying the second leaves 0 and the
            // post hides.
            if (_activeFences > 0)
            {
                _activeFences--;

                if (_activeFences == 0)
                {
                    Hide();
                }
            }
        }

        private void Show()
        {
            transform.position = _position;
        }

        private void Hide()
        {
            transform.position = ContainerHelper.HiddenPosition;
        }

        public override void Deactivate()
        {
            base.Deactivate();

            foreach (var fence in _fences)
            {
                fence.OnDestroyed -= FenceOnDestroyed;
                fence.OnRestored -= FenceOnRestored;
            }

            _fences.Clear();
            _activeFences = 0;
        }
    }
}
