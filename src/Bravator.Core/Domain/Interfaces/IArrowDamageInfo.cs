/*
 * Arrow projectile that deals damage, adding an attack range and a rate.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IArrowDamageInfo : IArrowInfo, IDamageInfo
    {
        float AttackRange { get; }
        float AttackRpm { get; }
    }
}
