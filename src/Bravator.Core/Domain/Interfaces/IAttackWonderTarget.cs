/*
 * Wonder target that exposes an attack wonder.
 */
using Bravator.Core.Domain.Wonders;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IAttackWonderTarget : IWonderTarget
    {
        IAttackWonder AttackWonder { get; }
    }
}
