using System;
using Bravator.Core.Domain.Cards;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IPlayableCard
    {
        Guid Id { get; }
        ICardData CardData { get; }
        CardPlayPrice PlayPrice { get; }
        bool CanPlay { get; }
        string CanPlayErrorMessage { get; }
        bool HasTemporaryTier { get; }
        bool IsRandomInHandCardModelForUniversalCardActive { get; }

        event Action OnCanPlayChanged;
        event Action OnPlayPriceChanged;
        event Action OnUseCountLeftChanged;
    }
}
