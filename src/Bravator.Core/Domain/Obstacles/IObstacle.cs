/*
 * Describes a placed obstacle by prefab name, rotation and the cells it covers.
 */
using Bravator.Core.Common;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Obstacles
{
    public interface IObstacle
    {
        string PrefabName { get; }
        Rotation Rotation { get; }
        Cell[] Cells { get; }
    }
}
