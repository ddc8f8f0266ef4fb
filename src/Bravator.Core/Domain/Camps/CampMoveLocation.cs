/*
 * One offered move for a camp: target point and gold price, with a check that a given gold amount
 * covers it.
 */
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Camps
{
    public class CampMoveLocation
    {
        public CampMoveLocation(Camp camp, Point location, int price)
        {
            Camp = camp;
            Location = location;
            Price = price;
        }

        public Camp Camp { get; }
        public Point Location { get; }
        public int Price { get; }

        public bool CanMove(int currentGold)
        {
            return currentGold >= Price;
        }
    }
}
