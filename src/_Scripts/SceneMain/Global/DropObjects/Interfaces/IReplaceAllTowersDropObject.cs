/*
 * Drop target that replaces all towers with one tower code. It provides a check, the replacement,
 * and hover in and out that receive the same code.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.Prefabs.Interfaces.DropObjects
{
    public interface IReplaceAllTowersDropObject : IEntityPrefab
    {
        bool CanReplaceAllTowers(string towerCode);
        void ReplaceAllTowers(string towerCode);

        Point Location { get; }

        void ReplaceAllTowersHoverIn(string towerCode);
        void ReplaceAllTowersHoverOut();
    }
}
