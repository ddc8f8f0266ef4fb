/*
 * Holds a playable card instance during a mission. It wraps ICardData that can be swapped at
 * runtime and derives the price and most flags from that data. It also tracks per-instance state
 * that the data does not hold: play permission, enchant, remaining uses, exhaustion and temporary
 * tier. The mutating methods raise their change events synchronously.
 */
using System;
using Bravator.Core.Domain.Camps.Data;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain
{
    public class MissionCard : BaseEntity, ICard, IPlayableCard
    {
        private bool _canPlay;
        private string _canPlayErrorMessage;
        /// <summary>
        /// Null means unlimited uses; it is set from UseCount only when that count is positive, so
        /// 0 or a negative count gives null.
        /// </summary>
        private int? _useCountLeft;

        public MissionCard(Guid id, ICardData cardData, IGameDataManager gameDataManager, CampaignBorealUnitData campaignBorealUnitData = null) : base(id)
        {
            CardData = cardData;
            CampaignBorealUnitData = campaignBorealUnitData;
            SpellPlayStrategy = Domain.SpellPlayStrategy.Create(cardData, gameDataManager);
            _useCountLeft = cardData.UseCount > 0 ? cardData.UseCount : (int?)null;
        }

        public event PriceChangedEventHandler OnPriceChanged;
        public event UseCountChangedEventHandler OnUseCountChanged;
        public event EnchantAddedEventHandler OnEnchantChanged;
        public event Action OnCanPlayChanged;
        public event Action OnPlayPriceChanged;
        public event Action OnUseCountLeftChanged;
        public event EventHandler OnCardModelChanged;

        public ICardData CardData { get; private set; }
        public CampaignBorealUnitData CampaignBorealUnitData { get; }
        public ISpellPlayStrategy SpellPlayStrategy { get; private set; }
        public int? Price => CardData.Price;
        /// <summary>
        /// A new CardPlayPrice is created on every read.
        /// </summary>
        public CardPlayPrice PlayPrice => new CardPlayPrice(CardData.Price);
        public EnchantCode EnchantCode { get; private set; }
        public int? UseCount => CardData.UseCount > 0 ? CardData.UseCount : (int?)null;
        public int? UseCountLeft => _useCountLeft;
        public bool RememberUseCountDuringCampaign => CardData.RememberUseCountDuringCampaign;
        public bool IsFavourite => CardData.IsFavourite;
        public bool IsStatic => CardData.IsStatic;
        public bool IsLoop => CardData.IsLoop;
        public bool IsDeathGrow => CardData.IsDeathGrow;
        public bool FreeMove => CardData.FreeMove;
        public bool IsGoldScale => CardData.IsGoldScale;
        public bool IsGoldMultiplier => CardData.IsGoldMultiplier;
        public bool IsEthereal => CardData.ExhaustOnRedraw;
        public bool IsExhausted { get; private set; }
        public bool HasTemporaryTier { get; private set; }
        public bool IsRandomInHandCardModelForUniversalCardActive => !string.IsNullOrEmpty(CardData.UniversalCardTag);
        public bool CanPlay => _canPlay;
        public string CanPlayErrorMessage => _canPlayErrorMessage;

        /// <summary>
        /// The message is dropped when play is allowed, and OnCanPlayChanged fires only when the
        /// flag or the stored message actually changes. Example: SetCanPlay(true, "x") stores null,
        /// and a second identical call raises nothing.
        /// </summary>
        public void SetCanPlay(bool canPlay, string errorMessage)
        {
            errorMessage = canPlay ? null : errorMessage;
            if (_canPlay == canPlay && _canPlayErrorMessage == errorMessage)
            {
                return;
            }
            _canPlay = canPlay;
            _canPlayErrorMessage = errorMessage;
            OnCanPlayChanged?.Invoke();
        }

        /// <summary>
        /// Replaces the data, rebuilds the spell strategy and then always raises
        /// OnCardModelChanged; the two price events follow only if Price differs from before.
        /// UseCountLeft, the enchant and exhaustion keep their values, even though UseCount now
        /// reads the new data.
        /// </summary>
        public void ChangeModel(ICardData cardData, IGameDataManager gameDataManager, bool isTemporaryTier)
        {
            var oldPrice = Price;
            CardData = cardData;
            HasTemporaryTier = isTemporaryTier;
            SpellPlayStrategy = Domain.SpellPlayStrategy.Create(cardData, gameDataManager);
            OnCardModelChanged?.Invoke(this, EventArgs.Empty);
            if (oldPrice != Price)
            {
                OnPriceChanged?.Invoke();
                OnPlayPriceChanged?.Invoke();
            }
        }

        /// <summary>
        /// Raises OnEnchantChanged even when the code is unchanged.
        /// </summary>
        public void Enchant(EnchantCode enchantCode)
        {
            EnchantCode = enchantCode;
            OnEnchantChanged?.Invoke();
        }

        /// <summary>
        /// Returns false without raising events for unlimited cards. Otherwise it decrements the
        /// count, clamped at 0, passes the previous value to OnUseCountChanged and reports whether
        /// the count is now 0. Example: with 2 uses, the first call leaves 1 and returns false, and
        /// the second leaves 0 and returns true; a further call stays at 0, raises the events and
        /// returns true.
        /// </summary>
        public bool Use()
        {
            if (_useCountLeft == null)
            {
                return false;
            }
            var old = _useCountLeft;
            _useCountLeft = Math.Max(0, _useCountLeft.Value - 1);
            OnUseCountChanged?.Invoke(old);
            OnUseCountLeftChanged?.Invoke();
            return _useCountLeft == 0;
        }

        /// <summary>
        /// Only sets the flag; no event is raised.
        /// </summary>
        public void Exhaust()
        {
            IsExhausted = true;
        }
    }
}
