/*
 * Adds card trading, card stashing and an area effect to a building. Trading settings come from
 * the building's plugins through TryGetPluginSetting. TradeGold sets the payment and turns the
 * counter on, TradeCount caps how many cards are taken, and KeepCards is read as a flag.
 * CanTradeCard checks the cap, and CardTraded raises the count and reports progress through
 * OnCounterChanged.
 */
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Interfaces.Mediators;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.Domain
{
    public class Building : BaseBuilding, IEntityCanTradeCard, IAreaEffectProvider, IEntityCanStashCards, ICounting
    {
        public const string TradeGoldSetting = "TradeGold";
        public const string KeepCardsSetting = "KeepCards";
        public const string TradeCountSetting = "TradeCount";

        /// <summary>
        /// Cards accepted so far. Only CardTraded changes it, and CanTradeCard compares it with
        /// CounterMaxValue.
        /// </summary>
        private int _tradedCards;

        public Building(IBuildingModel buildingModel, Point location, TileBuilding tileBuilding) : base(buildingModel, location, tileBuilding)
        {
        }

        public event System.EventHandler OnStashedCardsReturned;
        public event System.EventHandler<EventArguments.CounterArgs> OnCounterChanged;

        public int? SilverOnUnloadAmount { get; set; }
        /// <summary>
        /// A set, so stashing the same card twice keeps one entry.
        /// </summary>
        public System.Collections.Generic.HashSet<System.Guid> StashedCards { get; } = new System.Collections.Generic.HashSet<System.Guid>();

        public void StashCard(System.Guid missionCardId)
        {
            StashedCards.Add(missionCardId);
        }

        public System.Guid[] ReturnStashedCards()
        {
            // Copies the set before clearing it so the caller gets the cards; the event fires only
            // when something was returned.
            var cards = StashedCards.ToArray();
            StashedCards.Clear();
            if (cards.Length > 0)
            {
                OnStashedCardsReturned?.Invoke(this, System.EventArgs.Empty);
            }
            return cards;
        }

        public AreaEffect AreaEffect
        {
            get
            {
                // Built anew on each read. An unknown perk code leaves perk null, and the effect
                // is null only when there is neither a perk nor a buff code.
                var perkCode = BuildingModel?.AreaEffectPerkCode;
                var buffCode = BuildingModel?.AreaEffectBuffCode;
                Perk perk = null;
                if (!string.IsNullOrEmpty(perkCode) && GameDataManager.Instance != null
                    && GameDataManager.Instance.Perks.TryGetItem(perkCode, out var perkModel))
                {
                    perk = new Perk(perkModel);
                }
                return perk == null && string.IsNullOrEmpty(buffCode) ? null : new AreaEffect(perk, buffCode);
            }
        }

        public int TradeGold => TryGetPluginSetting(TradeGoldSetting, out var value) && int.TryParse(value, out var gold) ? gold : 0;

        /// <summary>
        /// Walks the building's plugin codes in order and returns the first plugin setting with
        /// this key. Returns false when there are no plugins, no game data or no match.
        /// </summary>
        private bool TryGetPluginSetting(string setting, out string value)
        {
            value = null;
            var plugins = BuildingModel.Plugins;
            var data = GameDataManager.Instance;
            if (plugins == null || data == null)
            {
                return false;
            }
            foreach (var code in plugins)
            {
                if (data.Plugins.TryGetItem(code, out var plugin) && plugin.Settings != null && plugin.Settings.TryGetValue(setting, out value))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when the setting parses as a boolean true, case-insensitively; missing or
        /// unparsable text means false.
        /// </summary>
        public bool KeepsCards => TryGetPluginSetting(KeepCardsSetting, out var value) && bool.TryParse(value, out var keeps) && keeps;

        // A trading building takes as many cards as its plugin's TradeCount; its counter shows the cells they fill.
        public bool HasCounter => TradeGold > 0;
        /// <summary>
        /// A missing or non-numeric TradeCount gives 0, and CanTradeCard then refuses every card.
        /// </summary>
        public int CounterMaxValue => TryGetPluginSetting(TradeCountSetting, out var value) && int.TryParse(value, out var count) ? count : 0;

        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            // Runs after the base call, and reaches the view only when the mediator is a building
            // mediator.
            if (HasCounter)
            {
                (mediator as IBaseBuildingMediator)?.TradePluginActivated();
            }
        }

        public bool CanTradeCard(MissionCard missionCard)
        {
            // Example: TradeCount 3 allows the first three cards, and after three CardTraded calls
            // the fourth is refused. Curse cards are never accepted.
            return missionCard != null && AliveState == AliveState.Alive && TradeGold > 0 && _tradedCards < CounterMaxValue && !missionCard.CardData.IsCurse;
        }

        public int GetTradeGold(MissionCard missionCard)
        {
            return TradeGold;
        }

        public void CardTraded(MissionCard missionCard)
        {
            // Does not check CanTradeCard itself, so callers check first.
            _tradedCards++;
            OnCounterChanged?.Invoke(this, new EventArguments.CounterArgs(_tradedCards, CounterMaxValue));
        }
    }
}
