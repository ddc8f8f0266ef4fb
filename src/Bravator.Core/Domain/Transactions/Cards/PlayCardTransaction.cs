/*
 * Plays a card as one transaction step. It validates the card and any spell target, charges
 * through TryPayForCard, discards preselected cards, applies the effect and records the card as
 * played. Rune and tower-replacement cards act on the target directly; other card types run each
 * listed spell by SpellType, and spell settings supply buff or card codes. Failures before payment
 * return false, and once payment succeeds Process returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.InGameEventParameters;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Services;
using Bravator.Core.Domain.Transactions.Spells;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;

namespace Bravator.Core.Domain.Transactions.Cards
{
    public class PlayCardTransaction : ITransaction
    {
        /// <summary>
        /// Keys read from a spell's Settings: the buff code for Buff spells, and the card code for
        /// the two card-granting spell types.
        /// </summary>
        public const string BuffCodeSetting = "BuffCode";
        public const string CardCodeSetting = "CardCode";

        public PlayCardTransaction(MissionCard missionCard, Point? location, IEntity spellTarget = null, HashSet<Guid> preselectedCards = null)
        {
            MissionCard = missionCard;
            Location = location;
            SpellTarget = spellTarget;
            PreselectedCards = preselectedCards;
        }

        public MissionCard MissionCard { get; }
        public Point? Location { get; }
        public IEntity SpellTarget { get; }
        public HashSet<Guid> PreselectedCards { get; }

        public bool Process(TransactionService service, TransactionContext context)
        {
            var cardData = MissionCard?.CardData;
            if (cardData == null)
            {
                context.Fail(LocalizationDataManager.TryTranslate("CardPlayError_NotInHand"));
                return false;
            }
            // A target is demanded only for cards with a spell strategy and a non-empty target
            // list; it must then be present and accepted by CanPlayOnTarget. Cards without such a
            // list are played with any target or none.
            if (MissionCard.SpellPlayStrategy != null && cardData.CardSpawnTargets != null && cardData.CardSpawnTargets.Count > 0
                && (SpellTarget == null || MissionCard.SpellPlayStrategy?.CanPlayOnTarget(cardData, SpellTarget) == false))
            {
                context.Fail(LocalizationDataManager.TryTranslate("CardPlayError_NoTarget"));
                return false;
            }
            if (!service.TryPayForCard(MissionCard, context))
            {
                return false;
            }
            // A null set means no preselected cards, and ids not found among MissionCards are
            // skipped.
            foreach (var id in PreselectedCards ?? new HashSet<Guid>())
            {
                if (service.MissionDataManager.MissionCards.TryGetValue(id, out var preselected))
                {
                    service.PlayerDeckService.DiscardCard(preselected);
                }
            }
            // The effect is applied before the card is recorded as played.
            ApplyCard(service);
            service.PlayerDeckService.CardPlayed(MissionCard);
            // An Adviser card raises AdviserChosen after its spells have run.
            if (MissionCard.CardData.CardType == CardType.Adviser)
            {
                service.Messenger.AdviserChosen();
            }
            return true;
        }

        /// <summary>
        /// The three card types with a direct effect return early, so any spells they list are
        /// never applied.
        /// </summary>
        private void ApplyCard(TransactionService service)
        {
            var cardData = MissionCard.CardData;
            switch (cardData.CardType)
            {
                // A target without runes gets nothing, yet the card still counts as played.
                case CardType.PutRuneToThePlace:
                    (SpellTarget as IEntityWithRunes)?.AddRune(cardData.RuneCode);
                    return;
                // Only a Tower target changes, and only when a tower model matches
                // SpawnObjectCode.
                case CardType.ReplaceTower:
                    if (SpellTarget is Tower tower && service.GameDataManager.Towers.TryGetItem(cardData.SpawnObjectCode, out var towerModel))
                    {
                        tower.ChangeModel(towerModel);
                    }
                    return;
                // Accepts a Castle, or the castle of a Tower; any other target does nothing.
                case CardType.ReplaceTowers:
                    (SpellTarget as Castle ?? (SpellTarget as Tower)?.Castle)?.ReplaceAllTowers(cardData.SpawnObjectCode);
                    return;
            }
            // Spell codes run in listed order, and unknown codes are skipped.
            foreach (var spellCode in cardData.Spells ?? new string[0])
            {
                if (service.GameDataManager.Spells.TryGetItem(spellCode, out var spell))
                {
                    ApplySpell(service, spell);
                }
            }
        }

        private void ApplySpell(TransactionService service, SpellModel spell)
        {
            switch (spell.SpellType)
            {
                case SpellType.Buff:
                    // Needs both a BuffCode setting and a known buff. The in-game event is raised
                    // whether the buff went to units or became a mission perk.
                    if (TryGetSetting(spell, BuffCodeSetting, out var buffCode) && service.GameDataManager.Buffs.TryGetItem(buffCode, out var buff))
                    {
                        if (SpellTarget is BaseUnit unit)
                        {
                            // One buff object is created and added to every BaseUnit in the
                            // target's squad, or to the target alone when it has no squad.
                            var unitBuff = Buffs.Buff.Create(buffCode, service.GameDataManager);
                            foreach (var squadUnit in unit.Squad?.Units.OfType<BaseUnit>() ?? new[] { unit })
                            {
                                squadUnit.AddBuff(unitBuff);
                            }
                        }
                        else
                        {
                            // With no target, or a target that isn't a BaseUnit, the buff's
                            // PerkCode becomes a mission perk.
                            service.PerkService.AddMissionPerk(service.PerkService.GetPerk(buff.PerkCode));
                        }
                        service.Messenger.InGameEventAppeared(InGameEventCode.BuffBonusChanged, new BuffInGameEventParameters(buff));
                    }
                    break;
                case SpellType.GoldUpgradeGoldRate:
                    // Gold in production changes by the amount AboveTheLawSpell computes for this
                    // spell and mission.
                    service.GoldService.ChangeGoldInProduction(AboveTheLawSpell.GetGrantedGold(spell, service.MissionDataManager));
                    break;
                case SpellType.RemoveRoad:
                    // Every part of each selected road is destroyed.
                    foreach (var road in AntiRoadSpell.GetCardsToDelete(spell, service.MissionDataManager, false, out _))
                    {
                        foreach (var part in road.RoadParts)
                        {
                            part.Destroy();
                        }
                    }
                    break;
                case SpellType.Fortification:
                    // Nothing is fortified without a location. AddFlat is truncated to int, so 2.9
                    // gives a shield of 2.
                    if (Location.HasValue)
                    {
                        var buildings = new HashSet<IBuilding>();
                        FortificationSpell.GetSuitableBuildings(Location.Value, service.MissionDataManager, buildings);
                        foreach (var building in buildings.OfType<BaseBuilding>())
                        {
                            building.AddShield((int)spell.AddFlat);
                        }
                    }
                    break;
                case SpellType.BonusSpellCard:
                case SpellType.BuySpellCard:
                    // Both card-granting types add the card named by the CardCode setting to the
                    // hand at Location, but only when that code exists.
                    if (TryGetSetting(spell, CardCodeSetting, out var cardCode) && service.GameDataManager.Cards.HasItem(cardCode))
                    {
                        var added = service.PlayerDeckService.AddCardToHand(cardCode, Location);
                        // For Adviser cards, the event carries both the adviser's data and the
                        // added card's data.
                        if (MissionCard.CardData.CardType == CardType.Adviser)
                        {
                            service.Messenger.InGameEventAppeared(InGameEventCode.AdviserPlayCard,
                                new AdviserPlayCardInGameEventParameters(MissionCard.CardData, added.CardData));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns false when Settings is null, the key is missing or its value is empty, leaving
        /// value null or empty.
        /// </summary>
        private static bool TryGetSetting(SpellModel spell, string key, out string value)
        {
            value = null;
            return spell.Settings != null && spell.Settings.TryGetValue(key, out value) && !string.IsNullOrEmpty(value);
        }
    }
}
