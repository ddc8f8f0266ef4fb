/*
 * Lists the four orthogonal directions in clockwise order, starting at Top.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Constants
{
    public static class EnumValues
    {
        public static readonly Direction[] Directions = { Direction.Top, Direction.Right, Direction.Bottom, Direction.Left };
    }
}
