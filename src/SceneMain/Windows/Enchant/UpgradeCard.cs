/*
 * Upgrade preview card. It wraps a CampaignCard built from the source card's next upgrade code and
 * carries over the source's boreal save data and enchant. Its properties read through the inner
 * card, and its events re-raise the inner card's events. It uses the same reset-then-enchant logic
 * as the enchant card, run only once, from the constructor.
 */
using System;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Camps.Data;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;

namespace SceneMain.Windows.Enchant
{
    public class UpgradeCard : BaseEntity, ICard
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly string _cardCode;
        private readonly CampaignBorealUnitData _borealSaveData;

        private CampaignCard _campaignCard;

        public ICardData CardData => _campaignCard.CardData;
    
        public CampaignBorealUnitData CampaignBorealUnitData => _campaignCard.CampaignBorealUnitData;
        public int? Price => _campaignCard.Price;
        public EnchantCode EnchantCode => _campaignCard.EnchantCode;
        public int? UseCount => _campaignCard.UseCount;
        public bool RememberUseCountDuringCampaign => _campaignCard.RememberUseCountDuringCampaign;
        public int? UseCountLeft => _campaignCard.UseCountLeft;
        public bool IsFavourite => _campaignCard.IsFavourite;
        public bool IsStatic => _campaignCard.IsStatic;
        public bool IsLoop => _campaignCard.IsLoop;
        public bool IsGoldScale => _campaignCard.IsGoldScale;
        public bool IsGoldMultiplier => _campaignCard.IsGoldMultiplier;
        public bool IsDeathGrow => _campaignCard.IsDeathGrow;
        public bool FreeMove => _campaignCard.FreeMove;
        public bool IsEthereal => _campaignCard.IsEthereal;
    
        public event PriceChangedEventHandler OnPriceChanged;
        public event UseCountChangedEventHandler OnUseCountChanged;
        public event EnchantAddedEventHandler OnEnchantChanged;
        
        /// <summary>
        /// The code to build is the source data's UpgradeNextCardCode, so the wrapped card is the
        /// next card in the upgrade chain, not the source itself.
        /// </summary>
        public UpgradeCard(ICard card, Guid id, IGameDataManager gameDataManager) : base(id) 
        {
            _gameDataManager = gameDataManager;
            _cardCode = card.CardData.UpgradeNextCardCode;
            _borealSaveData = card.CampaignBorealUnitData;
            
            // Runs during construction, before any caller can subscribe, so events raised along
            // this path reach no outside listeners.
            SetEnchant(card.EnchantCode);
        }
        
        private void SetEnchant(EnchantCode enchantCode) 
        {
            // On this first call there is no previous inner card, so the unhooking step is
            // skipped.
            ResetCampaignCard();

            // Carries over the source's enchant. None leaves the upgraded card unenchanted.
            if (enchantCode != EnchantCode.None)
            {
                _campaignCard.Enchant(enchantCode);
            }
            else 
            {
                OnEnchantChanged?.Invoke();
            }
            
        }
        
        private void ResetCampaignCard() 
        {
            if (_campaignCard != null) 
            {
                _campaignCard.OnEnchantChanged -= EnchantChangedEventHandler;
                _campaignCard.OnPriceChanged -= OnPriceChangedEventHandler;
                _campaignCard.OnUseCountChanged -= OnCountChangedEventHandler;
            }
            // Boreal save data passes from the source card to the upgraded one.
            _campaignCard = new CampaignCard(_cardCode, _gameDataManager, _borealSaveData);
            _campaignCard.OnEnchantChanged += EnchantChangedEventHandler;
            _campaignCard.OnPriceChanged += OnPriceChangedEventHandler;
            _campaignCard.OnUseCountChanged += OnCountChangedEventHandler;
        }

        private void OnCountChangedEventHandler(int? oldUseCount)
        {
            // Passes on the previous use count exactly as the inner card reported it.
            OnUseCountChanged?.Invoke(oldUseCount);
        }

        private void OnPriceChangedEventHandler()
        {
            OnPriceChanged?.Invoke();
        }

        private void EnchantChangedEventHandler()
        {
            OnEnchantChanged?.Invoke();
        }
    }
}
