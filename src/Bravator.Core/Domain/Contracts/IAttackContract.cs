/*
 * A contract that also carries a list of adaptation element codes.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Contracts
{
    public interface IAttackContract : IContract
    {
        List<ElementCode> AdaptationElementCodes { get; }
    }
}
