/*
 * Holds the cards a crown shop offers, keeping the caller's list as passed, and a flag for free
 * corruption change that only this assembly can alter.
 */
using System.Collections.Generic;

namespace Bravator.Core.Domain.Shops
{
    public class CrownShop
    {
        public List<CrownShopCardToOffer> OfferedCards { get; }
        public bool ChangeCorruptionIsFree { get; internal set; }

        public CrownShop(List<CrownShopCardToOffer> offeredCards, bool changeCorruptionIsFree)
        {
            OfferedCards = offeredCards;
            ChangeCorruptionIsFree = changeCorruptionIsFree;
        }
    }
}
