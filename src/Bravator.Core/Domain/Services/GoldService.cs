/*
 * Holds the mission's gold, its cap and the income per tick, all starting from the world settings,
 * and pays the income as time is ticked. Every real change goes through Changed, which fires the
 * local OnGoldChanged event and sends the messenger's gold-changed message with the signed amount.
 * Cap changes also notify bank-capacity consumers.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;

namespace Bravator.Core.Domain.Services
{
    public class GoldService : ITickable
    {
        private readonly MissionMessenger _messenger;
        private readonly World _world;
        private float _tickTime;

        public GoldService(MissionMessenger messenger, World world)
        {
            _messenger = messenger;
            _world = world;
            CurrentMaxGold = world.MaxGold;
            GoldInProduction = world.GoldPerTick;
            // Starting gold is clamped to the cap, e.g. a start of 500 with a cap of 300 begins at
            // 300.
            CurrentGold = Math.Min(world.StartGold, CurrentMaxGold);
        }

        public event Action OnGoldChanged;

        public int CurrentGold { get; private set; }
        public int CurrentMaxGold { get; private set; }
        public int GoldInProduction { get; private set; }
        /// <summary>
        /// Progress toward the next income tick, from 0 to 1; with no tick interval it reads as
        /// full.
        /// </summary>
        public float GoldInProductionFillAmount => _world.GoldTickSec <= 0f ? 1f : Math.Min(1f, _tickTime / _world.GoldTickSec);

        public bool CanPay(int gold)
        {
            return gold <= CurrentGold;
        }

        public bool Pay(int gold)
        {
            // Negative amounts are refused; paying zero succeeds without raising a change.
            if (gold < 0 || gold > CurrentGold)
            {
                return false;
            }
            if (gold > 0)
            {
                CurrentGold -= gold;
                Changed(-gold);
            }
            return true;
        }

        public int Add(int gold)
        {
            // Adds only what fits under the cap and never subtracts: with 80 of 100, adding 50
            // adds 20, and a negative amount adds 0.
            var added = Math.Max(0, Math.Min(gold, CurrentMaxGold - CurrentGold));
            if (added > 0)
            {
                CurrentGold += added;
                Changed(added);
            }
            return added;
        }

        public void ChangeMaxGold(int difference)
        {
            CurrentMaxGold = Math.Max(0, CurrentMaxGold + difference);
            // Gold above a lowered cap is lost, e.g. with 90 gold and the cap cut from 100 to 60,
            // 30 is lost.
            var lost = Math.Max(0, CurrentGold - CurrentMaxGold);
            CurrentGold -= lost;
            // Consumers are told about the cap even when the difference is zero.
            _messenger.Send<IOnMissionBankCapacityChangedConsumer>(x => x.OnBankCapacityChanged());
            if (lost > 0)
            {
                Changed(-lost);
            }
        }

        public void ChangeGoldInProduction(int difference)
        {
            GoldInProduction = Math.Max(0, GoldInProduction + difference);
        }

        public void Tick(float deltaTime)
        {
            _tickTime += deltaTime;
            // Loops so a long frame can pay several intervals, e.g. 2.5 s built up with a 1 s
            // interval pays twice and keeps 0.5 s. An interval of zero or less stops income while
            // time keeps building up.
            while (_world.GoldTickSec > 0f && _tickTime >= _world.GoldTickSec)
            {
                _tickTime -= _world.GoldTickSec;
                Add(GoldInProduction);
                _messenger.GoldTick();
            }
        }

        private void Changed(int amount)
        {
            OnGoldChanged?.Invoke();
            _messenger.GoldChanged(amount);
        }
    }
}
