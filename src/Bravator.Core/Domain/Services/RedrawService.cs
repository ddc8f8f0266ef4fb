/*
 * Tracks how many free hand redraws remain in a mission and charges a growing wave-spawn time
 * penalty once they run out. Redraw spends a free redraw through AddInitiative, which clamps the
 * count at zero and tells mission consumers the real change. With no free redraws left, it raises
 * OnWaveSpawnPenalty instead. In both cases the player deck service performs the redraw itself.
 */
using System;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;

namespace Bravator.Core.Domain.Services
{
    public class RedrawService
    {
        private readonly IMissionDataManager _missionDataManager;
        private readonly MissionMessenger _messenger;
        private readonly PlayerDeckService _playerDeckService;
        private readonly World _world;
        private int _penaltyRedraws;

        public RedrawService(IMissionDataManager missionDataManager, MissionMessenger messenger, PlayerDeckService playerDeckService, World world)
        {
            _missionDataManager = missionDataManager;
            _messenger = messenger;
            _playerDeckService = playerDeckService;
            _world = world;
            RedrawsLeft = world.RedrawCount;
        }

        public event Action<int> OnWaveSpawnPenalty;

        public int RedrawsLeft { get; private set; }
        /// <summary>
        /// The penalty grows linearly with the paid redraws already made. With a 10-second base,
        /// the first paid redraw costs 10, the second 20 and the third 30, so the total is 60.
        /// </summary>
        public int NextRedrawWaveSpawnPenalty => _world.RedrawPenaltySec * (_penaltyRedraws + 1);
        public int TotalWaveSpawnPenalty { get; private set; }

        public bool CanResetHand()
        {
            // A redraw is possible while any card exists in the hand, the deck or the discard
            // pile.
            return _missionDataManager.HandCards.Count + _missionDataManager.DeckCards.Count + _missionDataManager.DiscardedCards.Count > 0;
        }

        public void AddInitiative(int count)
        {
            if (count == 0)
            {
                return;
            }
            var old = RedrawsLeft;
            // The difference sent is the change after clamping. With 2 left, adding -5 reports -2,
            // not -5.
            RedrawsLeft = Math.Max(0, RedrawsLeft + count);
            var difference = RedrawsLeft - old;
            _messenger.Send<IOnMissionRedrawsLeftChangedConsumer>(x => x.OnRedrawsLeftChanged(difference));
        }

        public bool Redraw()
        {
            if (!CanResetHand())
            {
                return false;
            }
            if (RedrawsLeft > 0)
            {
                AddInitiative(-1);
            }
            else
            {
                var penalty = NextRedrawWaveSpawnPenalty;
                // The penalty is read before the counter is raised, so the first paid redraw uses
                // multiplier 1.
                _penaltyRedraws++;
                TotalWaveSpawnPenalty += penalty;
                OnWaveSpawnPenalty?.Invoke(penalty);
            }
            _playerDeckService.Redraw();
            return true;
        }
    }
}
