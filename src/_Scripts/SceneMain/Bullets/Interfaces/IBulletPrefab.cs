/*
 * A reusable bullet prefab. Activate fires it from an aim component at a target, using the arrow
 * info and a shot offset. The OnUsed event comes from IReusablePrefab.
 */
using SceneMain.Components;
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace SceneMain.Prefabs.Bullets
{
    public interface IBulletPrefab : IReusablePrefab
    {
        void Activate(AimComponent caller, ITarget target, IArrowInfo arrowInfo, Vector3 shotOffset);
    }
}
