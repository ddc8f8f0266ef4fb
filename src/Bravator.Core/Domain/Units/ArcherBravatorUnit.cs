/*
 * An archer bravator that adds nothing of its own, so it takes all states and movement from the
 * default bravator unit.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.DefaultBravator;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units
{
    public class ArcherBravatorUnit : DefaultBravatorUnit
    {
        public ArcherBravatorUnit(BaseUnitModel data, Vector2 position, ISquad squad) : base(data, position, squad)
        {
        }
    }
}
