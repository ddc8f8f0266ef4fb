/*
 * Sides 0 to 3, then diagonals 4 to 7; RotationExtensions rotates within each group.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum Direction
    {
        Top,
        Right,
        Bottom,
        Left,
        RightTop,
        RightBottom,
        LeftBottom,
        LeftTop
    }
}
