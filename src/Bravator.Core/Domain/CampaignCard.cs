/*
 * Holds one card owned during a campaign: its current CardModel looked up by code, an optional
 * enchant and a remembered use count. Most properties read straight from CardModel, so TryUpgrade,
 * which swaps that model for the next-tier one, changes them all at once. Upgrade, enchant and
 * use-count changes each raise their own event.
 */
using System;
using Bravator.Core.Domain.Camps.Data;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain
{
    public class CampaignCard : BaseEntity, ICard
    {
        private readonly IGameDataManager _gameDataManager;
        private int? _useCountLeft;

        public string CardCode => CardModel.Code;
        public string Code => CardModel.Code;
        public CardModel CardModel { get; private set; }
        public ICardData CardData => CardModel;
        public CampaignBorealUnitData CampaignBorealUnitData { get; }
        public EnchantCode EnchantCode { get; private set; }
        /// <summary>
        /// A card with an X price has no fixed price, so null is returned; otherwise the model's
        /// price.
        /// </summary>
        public int? Price => CardModel.HasXPrice ? (int?)null : CardModel.Price;
        /// <summary>
        /// A model use count of zero or less means unlimited and comes back as null.
        /// </summary>
        public int? UseCount => CardModel.UseCount > 0 ? CardModel.UseCount : (int?)null;
        public bool RememberUseCountDuringCampaign => CardModel.RememberUseCountDuringCampaign;
        /// <summary>
        /// Only cards that remember use count across the campaign read the stored value, falling
        /// back to UseCount until SetUseCountLeft stores one. Other cards always report UseCount,
        /// whatever was stored.
        /// </summary>
        public int? UseCountLeft => RememberUseCountDuringCampaign ? _useCountLeft ?? UseCount : UseCount;
        public bool IsFavourite => CardModel.IsFavourite;
        public bool IsStatic => CardModel.IsStatic;
        public bool IsLoop => CardModel.IsLoop;
        public bool IsDeathGrow => CardModel.IsDeathGrow;
        public bool FreeMove => CardModel.FreeMove;
        public bool IsGoldScale => CardModel.IsGoldScale;
        public bool IsGoldMultiplier => CardModel.IsGoldMultiplier;
        public bool IsEthereal => CardModel.ExhaustOnRedraw;

        public event PriceChangedEventHandler OnPriceChanged;
        public event UseCountChangedEventHandler OnUseCountChanged;
        public event EnchantAddedEventHandler OnEnchantChanged;

        public CampaignCard(string cardCode, IGameDataManager gameDataManager, CampaignBorealUnitData borealUnitData = null)
            : this(Guid.NewGuid(), cardCode, gameDataManager, borealUnitData)
        {
        }

        public CampaignCard(Guid id, string cardCode, IGameDataManager gameDataManager, CampaignBorealUnitData borealUnitData = null)
            : base(id)
        {
            _gameDataManager = gameDataManager;
            CardModel = gameDataManager.Cards.GetItem(cardCode);
            CampaignBorealUnitData = borealUnitData;
        }

        public void Enchant(EnchantCode enchantCode)
        {
            EnchantCode = enchantCode;
            OnEnchantChanged?.Invoke();
        }

        /// <summary>
        /// Returns false and leaves the card unchanged when there is no next code or it is not in
        /// the card data. On success it raises OnPriceChanged, since price and every other
        /// model-backed property may now differ.
        /// </summary>
        public bool TryUpgrade()
        {
            if (string.IsNullOrEmpty(CardModel.UpgradeNextCardCode)
                || !_gameDataManager.Cards.TryGetItem(CardModel.UpgradeNextCardCode, out var nextCard))
            {
                return false;
            }

            CardModel = nextCard;
            OnPriceChanged?.Invoke();
            return true;
        }

        public void SetUseCountLeft(int? useCountLeft)
        {
            // The value before the change is read through UseCountLeft, so for non-remembering
            // cards listeners receive UseCount.
            var old = UseCountLeft;
            _useCountLeft = useCountLeft;
            OnUseCountChanged?.Invoke(old);
        }
    }
}
