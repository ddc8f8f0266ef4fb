/*
 * Enchant codes; None is zero, followed by two buff codes.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum EnchantCode
    {
        None,
        autumnBuff,
        summerBuff
    }
}
