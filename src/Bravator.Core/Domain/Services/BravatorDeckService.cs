/*
 * Plays the enemy side's mission cards, one per spawned wave, in hand order. InitDeck turns
 * campaign cards into mission cards and queues their ids. Each OnWaveSpawned event takes the first
 * id, applies the card's buff spells to every unit in the wave's squads, adds its corruption price
 * to the mission and announces the play. GetWaveNumberWhenCardWillBePlayed predicts the wave from
 * the card's hand position.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Buffs;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.InGameEventParameters;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.Domain.Transactions.Cards;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Services
{
    public class BravatorDeckService
    {
        private readonly IMissionDataManager _missionDataManager;
        private readonly WaveService _waveService;
        private readonly MissionMessenger _messenger;
        private readonly IGameDataManager _gameDataManager;

        public BravatorDeckService(IMissionDataManager missionDataManager, WaveService waveService, MissionMessenger messenger,
            IGameDataManager gameDataManager)
        {
            _missionDataManager = missionDataManager;
            _waveService = waveService;
            _messenger = messenger;
            _gameDataManager = gameDataManager;
            // Subscribed for the service's lifetime; cards are played only through this event.
            _messenger.OnWaveSpawned += (sender, args) => PlayNextCard(args.Wave);
        }

        public int GetWaveNumberWhenCardWillBePlayed(MissionCard card)
        {
            // A card not in the hand counts as if it were at the end. Example: with 2 waves
            // spawned, the card at index 1 gives 2 + 1 = 3.
            var index = _missionDataManager.BravatorHandCards.IndexOf(card.Id);
            if (index < 0)
            {
                index = _missionDataManager.BravatorHandCards.Count;
            }

            return _waveService.SpawnedWaves.Count + index;
        }

        public void InitDeck(IEnumerable<CampaignCard> cards)
        {
            foreach (var campaignCard in cards)
            {
                var card = new MissionCard(campaignCard.Id, campaignCard.CardData, _gameDataManager);
                _missionDataManager.BravatorMissionCards.Add(card.Id, card);
                // Hand order follows the order of the given cards, so the first card is played on
                // the next wave.
                _missionDataManager.BravatorHandCards.Add(card.Id);
            }
        }

        private void PlayNextCard(Wave wave)
        {
            var hand = _missionDataManager.BravatorHandCards;
            if (hand.Count == 0)
            {
                return;
            }

            var card = _missionDataManager.BravatorMissionCards[hand[0]];
            // The card leaves both the hand and the card map before its effects apply, even when
            // the wave has no units.
            hand.RemoveAt(0);
            _missionDataManager.BravatorMissionCards.Remove(card.Id);
            // Units come from each part's head bravator squad; a part whose head is not a BaseUnit
            // or has no squad adds nothing.
            var units = wave.Parts
                .Select(x => (x.HeadBravator as BaseUnit)?.Squad)
                .Where(x => x != null)
                .SelectMany(x => x.Units)
                .OfType<BaseUnit>()
                .ToList();
            foreach (var spellCode in card.CardData.Spells ?? new string[0])
            {
                // Only Buff spells with a buff-code setting apply, and unknown spell codes are
                // skipped; one buff instance per spell is given to all collected units.
                if (_gameDataManager.Spells.TryGetItem(spellCode, out var spell) && spell.SpellType == SpellType.Buff
                    && spell.Settings != null && spell.Settings.TryGetValue(PlayCardTransaction.BuffCodeSetting, out var buffCode))
                {
                    var buff = Buff.Create(buffCode, _gameDataManager);
                    units.ForEach(x => x.AddBuff(buff));
                }
            }

            // A zero price skips both the mission update and its message.
            if (card.CardData.CorruptionPrice != 0)
            {
                _missionDataManager.Mission.CorruptionIncrement += card.CardData.CorruptionPrice;
                _messenger.CorruptionIncrementUpdated();
            }

            _messenger.Send<IOnMissionCardRemovedConsumer>(x => x.OnCardRemove());
            _messenger.BravatorCardPlayed(card);
            _messenger.InGameEventAppeared(InGameEventCode.BravatorCardPlayed, new BravatorCardPlayedInGameEventParameters(card.CardData));
        }
    }
}
