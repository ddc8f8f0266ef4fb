/*
 * Exposes the contract attached to a target.
 */
using Bravator.Core.Domain.Contracts;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IContractTarget
    {
        IContract GetContract();
    }
}
