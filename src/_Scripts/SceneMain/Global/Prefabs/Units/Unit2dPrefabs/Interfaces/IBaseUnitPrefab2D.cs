using Bravator.Core.Domain.Buffs;
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs.Interfaces;
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    /// <summary>
    /// Contract for 2D unit prefabs that have a game object and can be highlighted. Init binds the
    /// prefab to its domain unit. After that, the owner drives movement, turning toward a direction
    /// or target, the casting flag, buff add and remove, and death.
    /// </summary>
    public interface IBaseUnitPrefab2D : IEntityPrefabWithGameObject, IHighlight
    {
        void Init(IUnit entity);

        void MoveTo(Vector2 newPosition);
        void RotateUnit(Direction direction);
        void RotateUnitToTarget(ITarget targetLocation);
        /// <summary>
        /// A single bool turns casting on or off.
        /// </summary>
        void Cast(bool value);
        void OnBuffAdded(IBuff buff);
        void OnBuffRemoved(IBuff buff);

        void Die();
    }
}
