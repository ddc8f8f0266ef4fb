/*
 * Arrow projectile that heals, adding a heal range and a rate.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IArrowHealInfo : IArrowInfo, IHealInfo
    {
        float HealRange { get; }
        float HealRpm { get; }
    }
}
