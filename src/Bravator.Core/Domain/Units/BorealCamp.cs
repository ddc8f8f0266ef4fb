/*
 * Pairs a boreal unit with a boreal tile building; both are fixed at construction.
 */
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Units
{
    public class BorealCamp
    {
        public BorealCamp(IBorealUnit unit, ITileBuilding borealBuilding)
        {
            Unit = unit;
            BorealBuilding = borealBuilding;
        }

        public IBorealUnit Unit { get; }

        public ITileBuilding BorealBuilding { get; }
    }
}
