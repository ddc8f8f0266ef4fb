/*
 * Damage effect codes; Poison is the only member, with value zero.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum DamageEffectType
    {
        Poison
    }
}
