/*
 * Holds the gold cost to play a card, fixed at construction.
 */
namespace Bravator.Core.Domain.Cards
{
    public class CardPlayPrice
    {
        public CardPlayPrice(int goldPrice)
        {
            GoldPrice = goldPrice;
        }

        public int GoldPrice { get; }
    }
}
