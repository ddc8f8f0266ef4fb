/*
 * Hooks each activated chain hit to its pooled prefab and returns that prefab to the container
 * once it reports being used.
 */
#region

using SceneMain.Containers;
using SceneMain.Prefabs;
using UnityEngine;
using Bravator.Core.Domain.EventArguments;
using System;

#endregion

namespace SceneMain
{
    public class ChainHitController : MonoBehaviour
    {
        [SerializeField]
        private ChainHitContainer _chainHitContainer;

        void Awake()
        {
            Core.MissionEnvironment.MissionMessenger.OnChainHitActivated += this.ChainHitActivated;
        }

        private void ChainHitActivated(object sender, ChainHitEventArgs e)
        {
            this._chainHitContainer.GetItem(e.ChainHit).OnUsed += this.ChainHit_OnUsed;
        }

        private void ChainHit_OnUsed(object sender, EventArgs e)
        {
            if (sender is ChainHitPrefab chainHitPrefab)
            {
                // Unsubscribing before returning the prefab keeps a reused prefab from calling
                // this handler once for each earlier activation.
                chainHitPrefab.OnUsed -= this.ChainHit_OnUsed;
                this._chainHitContainer.ReturnItem(chainHitPrefab);
            }
        }
    }
}
