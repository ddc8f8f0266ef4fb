/*
 * Group of units with an id, read-only access to its units, and the targets it aims at.
 */
using System;
using System.Collections.Generic;

namespace Bravator.Core.Domain.Interfaces
{
    public interface ISquad
    {
        Guid Id { get; }
        IReadOnlyList<IUnit> Units { get; }
        IEnumerable<IAttackTarget> Aims { get; }
    }
}
