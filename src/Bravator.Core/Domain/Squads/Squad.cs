using System;
using System.Collections.Generic;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Squads
{
    public class Squad : ISquad
    {
        private readonly List<IUnit> _units = new List<IUnit>();

        public Guid Id { get; } = Guid.NewGuid();

        public IReadOnlyList<IUnit> Units => _units;

        public IEnumerable<IAttackTarget> Aims => _units;

        public void Add(IUnit unit)
        {
            _units.Add(unit);
        }
    }
}
