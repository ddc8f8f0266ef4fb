/*
 * Adds three events that only the boreal warrior's 2D prefab handles: target change, souls gained
 * and level up. The base class routes every other unit event.
 */
using Bravator.Core.Domain.Interfaces.Mediators;
using SceneMain.Prefabs.Units;
using SceneMain.Prefabs.Units.Unit2dPrefabs;

namespace SceneMain.Mediators
{
    public class BorealUnitEventsMediator : BaseUnitEventsMediator, IBorealUnitEventsMediator
    {
        /// <summary>
        /// Holds the same object the base class stores, typed as BorealWarriorPrefab2D so the extra
        /// calls need no cast.
        /// </summary>
        private readonly BorealWarriorPrefab2D _prefab2D;

        public BorealUnitEventsMediator(BaseCampUnitPrefab prefab, BorealWarriorPrefab2D prefab2D) : base(prefab, prefab2D)
        {
            _prefab2D = prefab2D;
        }

        public void OnTargetChanged()
        {
            _prefab2D.OnTargetChanged();
        }

        public void SoulsCountAdded(int count)
        {
            _prefab2D.OnSoulsCountAdded(count);
        }

        public void LevelUp()
        {
            _prefab2D.OnLevelUp();
        }
    }
}
