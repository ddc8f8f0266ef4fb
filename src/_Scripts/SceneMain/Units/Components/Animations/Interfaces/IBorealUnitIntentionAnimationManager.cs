/*
 * Contract for an object told when a boreal unit's target changes, through OnTargetChanged.
 */
using Bravator.Core.Caches.Interfaces;
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs.Units.Unit2dPrefabs;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs.Interfaces.DropObjects;


using Bravator.Core.GameData.Enums;

namespace SceneMain.Components.Animations
{
    public interface IBorealUnitIntentionAnimationManager
    {
        void OnTargetChanged();
    }
}
