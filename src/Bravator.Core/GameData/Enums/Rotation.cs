/*
 * Four rotation steps of ninety degrees, valued zero to three.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum Rotation
    {
        Rotation0,
        Rotation90,
        Rotation180,
        Rotation270
    }
}
