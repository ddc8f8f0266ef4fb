/*
 * A card offered in the crown shop with its crown price; IsSold can be changed only within this
 * assembly.
 */
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain
{
    public class CrownShopCardToOffer
    {
        public CardModel CardModel { get; }
        public int CrownPrice { get; }
        public bool IsSold { get; internal set; }

        public CrownShopCardToOffer(CardModel cardModel, int crownPrice, bool isSold)
        {
            CardModel = cardModel;
            CrownPrice = crownPrice;
            IsSold = isSold;
        }
    }
}
