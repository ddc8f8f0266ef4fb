/*
 * Squad of monster units with its own Guid. AddUnit appends without checking for duplicates, Aims
 * is always empty, and the camp returns itself as UnitSquad.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Wonders
{
    public class MonsterCamp : ISquad
    {
        private readonly List<IUnit> _units = new List<IUnit>();

        public Guid Id { get; } = Guid.NewGuid();
        public IReadOnlyList<IUnit> Units => _units;
        public IEnumerable<IAttackTarget> Aims => Enumerable.Empty<IAttackTarget>();
        public ISquad UnitSquad => this;

        public void AddUnit(IUnit unit)
        {
            _units.Add(unit);
        }
    }
}
