/*
 * Drop target that replaces a single tower with a given tower code. It provides a check, the
 * replacement, and hover in and out that receive the code.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.Prefabs.Interfaces.DropObjects
{
    public interface IReplaceTowerDropObject : IEntityPrefab
    {
        bool CanReplaceTower(string towerCode);
        void ReplaceTower(string towerCode);

        Point Location { get; }

        void ReplaceTowerHoverIn(string towerCode);
        void ReplaceTowerHoverOut();
    }
}
