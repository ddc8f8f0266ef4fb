/*
 * Card that can be played, exposing its play price, whether it can be played with an error
 * message, tier and universal-card flags, and events for changes to these.
 */
using System;
using Bravator.Core.Domain.Cards;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IPlayableCard : ICard
    {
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
