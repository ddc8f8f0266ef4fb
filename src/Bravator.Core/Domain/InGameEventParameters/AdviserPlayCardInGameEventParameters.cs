/*
 * Event payload that pairs the adviser card's data with the data of the card it added; both are
 * set once in the constructor.
 */
using Bravator.Core.Domain.Cards;

namespace Bravator.Core.Domain.InGameEventParameters
{
    public class AdviserPlayCardInGameEventParameters : IInGameEventParameters
    {
        public ICardData AdviserModel { get; }
        public ICardData AddedCardModel { get; }

        public AdviserPlayCardInGameEventParameters(ICardData adviserModel, ICardData addedCardModel)
        {
            AdviserModel = adviserModel;
            AddedCardModel = addedCardModel;
        }
    }
}
