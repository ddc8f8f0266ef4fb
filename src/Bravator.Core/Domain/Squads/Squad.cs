/*
 * A group of units, each squad getting a new Guid. Its aims are the optional target given at
 * construction followed by every member unit. Add does not check for duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Squads
{
    public class Squad : ISquad
    {
        private readonly List<IUnit> _units = new List<IUnit>();
        private readonly List<IAttackTarget> _aims = new List<IAttackTarget>();

        public Squad()
        {
        }

        public Squad(IAttackTarget aim)
        {
            _aims.Add(aim);
        }

        public Guid Id { get; } = Guid.NewGuid();

        public IReadOnlyList<IUnit> Units => _units;

        public IEnumerable<IAttackTarget> Aims => _aims.Concat(_units);

        public void Add(IUnit unit)
        {
            _units.Add(unit);
        }
    }
}
