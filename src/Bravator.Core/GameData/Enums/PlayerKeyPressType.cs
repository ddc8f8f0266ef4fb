/*
 * Three key press kinds, valued zero to two in declaration order.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum PlayerKeyPressType
    {
        KEY,
        KEY_DOWN,
        KEY_UP
    }
}
