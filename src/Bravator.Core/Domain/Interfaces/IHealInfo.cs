/*
 * Describes one heal application: source, amount, type, element and area-of-effect range.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IHealInfo
    {
        IAttackTarget HealSource { get; }
        float Heal { get; }
        HealType HealType { get; }
        Element Element { get; }
        float AoeRange { get; }
    }
}
