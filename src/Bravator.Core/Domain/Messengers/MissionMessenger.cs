/*
 * Mission-wide messenger with four delivery paths: enum-coded arguments through the inherited
 * per-code registry, typed IMissionConsumer interfaces, three HashSetEventHandler dispatchers, and
 * plain C# events raised by one-line wrapper methods. Only the first two paths are gated. Until
 * SendInitialMessages runs, Invoke and Send queue their deliveries as closures and replay them
 * once, in call order, so setup code can emit messages before the listeners exist. The dispatchers
 * and C# events are never queued: they fire at once and reach only current subscribers. All
 * delivery is synchronous.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.Camps;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.InGameEventParameters;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.Domain.Pathfinding.FlowFields;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Messengers
{
    public class MissionMessenger : BaseMessenger<MissionEvent>
    {
        /// <summary>
        /// Send filters these consumers by the requested interface, so one consumer can implement
        /// several consumer interfaces and receive each matching message type.
        /// </summary>
        private readonly ConsumerCollection<IMissionConsumer> _consumers = new ConsumerCollection<IMissionConsumer>();
        /// <summary>
        /// Holds deliveries back until SendInitialMessages. Each closure reads the consumer set
        /// when it runs, not when it was queued, so consumers registered after queuing still
        /// receive the message.
        /// </summary>
        private readonly List<Action> _initialMessages = new List<Action>();
        /// <summary>
        /// Set only by SendInitialMessages and never cleared here; once it is true, Invoke and Send
        /// deliver immediately.
        /// </summary>
        private bool _initialMessagesSent;

        /// <summary>
        /// Dispatchers for fog and anti-decoration changes; unlike Invoke and Send, they deliver at
        /// once even before the initial messages are sent.
        /// </summary>
        public HashSetEventHandler<LocationUnfoggedEventArgs> LocationUnfoggedEventHandler { get; } =
            new HashSetEventHandler<LocationUnfoggedEventArgs>();

        public HashSetEventHandler<AntiDecorationAddedEventArgs> AntiDecorationAddedEventHandler { get; } =
            new HashSetEventHandler<AntiDecorationAddedEventArgs>();

        public HashSetEventHandler<AntiDecorationRemovedEventArgs> AntiDecorationRemovedEventHandler { get; } =
            new HashSetEventHandler<AntiDecorationRemovedEventArgs>();

        public event Action<Wave> OnWaveAdded;
        public event EventHandler<WaveSpawnedEventArgs> OnWaveSpawned;
        public event EventHandler<WaveDefeatedEventArgs> OnWaveDefeated;
        public event EventHandler<DayStartedEventArgs> OnDayStarted;
        public event EventHandler<NightStartedEventArgs> OnNightStarted;
        public event EventHandler<CardAddedEventArgs> OnCardAdded;
        public event EventHandler<CardPlayedEventArgs> OnCardPlayed;
        public event EventHandler<CardPlayedEventArgs> OnBravatorCardPlayed;
        public event EventHandler OnHandCardCountChanged;
        public event EventHandler OnAdviserChosen;
        public event EventHandler<GoldChangedEventArgs> OnGoldChanged;
        public event Action OnGoldTick;
        public event Action<IGoldGeneratorWithLocation> OnGoldGeneratorPayGold;
        public event EventHandler<GoldGeneratorDestroyedEventArgs> OnGoldGeneratorDestroyed;
        public event EventHandler<CurrencyStorageAddedEventArgs> OnCurrencyStorageAdded;
        public event Action<IUnit> OnUnitSpawned;
        public event EventHandler<BravatorGroupSpawnedEventArgs> OnBravatorGroupSpawned;
        public event Action OnBossAwakened;
        public event Action OnBossDefeated;
        public event Action<Corner> OnBossCornerReserve;
        public event Action OnEntityDealingHit;
        public event EventHandler<EntityDamagedEventArgs> OnEntityDamaged;
        public event EventHandler<DamageEffectActivatedEventArgs> OnDamageEffectActivated;
        public event EventHandler<ChainHitEventArgs> OnChainHitActivated;
        public event EventHandler<InGameEventAppearedEventArgs> OnInGameEventAppeared;
        public event EventHandler<StatusRemovedEventArgs> OnStatusRemoved;
        public event EventHandler<RoadPartAddedEventArgs> OnRoadPartAdded;
        public event EventHandler<RoadCompletedEventArgs> OnRoadCompleted;
        public event EventHandler<CampAddedEventArgs> OnCampAdded;
        public event EventHandler<CampMovedEventArgs> OnCampMoved;
        public event EventHandler<CampRemovedEventArgs> OnCampRemoved;
        public event EventHandler<BuildingAddedEventArgs> OnBuildingAdded;
        public event EventHandler<BuildingActivatedEventArgs> OnBuildingActivated;
        public event EventHandler<BuildingActivatedEventArgs> OnBuildingDeactivated;
        public event Action<Tower> OnTowerAdded;
        public event Action<TileSoil> OnTileSoilAdded;
        public event Action<Point> OnLocationFogged;
        public event Action<IFlowField> OnPathNotFound;
        public event EventHandler OnCorruptionIncrementUpdated;

        /// <summary>
        /// Registration takes effect immediately and is not queued, which is what lets consumers
        /// added during setup receive the queued initial messages.
        /// </summary>
        public void Register(IMissionConsumer consumer)
        {
            _consumers.Add(consumer);
        }

        public void Remove(IMissionConsumer consumer)
        {
            _consumers.Remove(consumer);
        }

        /// <summary>
        /// Before the gate opens, this captures eventArgs and defers the base dispatch; a null
        /// argument is queued too and then ignored when replayed. Example: Invoke(a) then Invoke(b)
        /// during setup reach consumers in the order a, b when SendInitialMessages runs.
        /// </summary>
        public override void Invoke<TEventArgs>(TEventArgs eventArgs)
        {
            if (!_initialMessagesSent)
            {
                _initialMessages.Add(() => base.Invoke(eventArgs));
                return;
            }

            base.Invoke(eventArgs);
        }

        /// <summary>
        /// Uses the same gating as Invoke, for typed consumers; the queued closure keeps both the
        /// message delegate and the requested interface type.
        /// </summary>
        public void Send<TConsumer>(Action<TConsumer> message) where TConsumer : class, IMissionConsumer
        {
            if (!_initialMessagesSent)
            {
                _initialMessages.Add(() => _consumers.Send(message));
                return;
            }

            _consumers.Send(message);
        }

        /// <summary>
        /// Opens the gate and replays queued deliveries in call order; repeated calls return
        /// immediately. The flag is set before the replay so that messages raised by handlers
        /// during it go out directly, rather than being queued into a list that is never replayed
        /// again. The list is copied and emptied first, which releases the closures.
        /// </summary>
        public void SendInitialMessages()
        {
            if (_initialMessagesSent)
            {
                return;
            }

            _initialMessagesSent = true;
            var messages = _initialMessages.ToArray();
            _initialMessages.Clear();
            foreach (var message in messages)
            {
                message();
            }
        }

        /// <summary>
        /// Goes through Send, so if it is called before SendInitialMessages, OnMissionInit reaches
        /// consumers only during the replay, after any messages queued earlier.
        /// </summary>
        public void MissionInitialised()
        {
            Send<IOnMissionInitConsumer>(consumer => consumer.OnMissionInit());
        }

        /// <summary>
        /// Drops every cached consumer snapshot this messenger owns, including those of the three
        /// dispatchers, so each one rebuilds on its next send.
        /// </summary>
        public override void ResetCache()
        {
            base.ResetCache();
            _consumers.ResetCache();
            LocationUnfoggedEventHandler.ResetCache();
            AntiDecorationAddedEventHandler.ResetCache();
            AntiDecorationRemovedEventHandler.ResetCache();
        }

        /// <summary>
        /// The raise methods below are thin wrappers: each raises its event synchronously if there
        /// is a subscriber and otherwise does nothing, whatever the state of SendInitialMessages.
        /// </summary>
        public void UnitSpawned(IUnit unit) => OnUnitSpawned?.Invoke(unit);

        public void BravatorGroupSpawned(BravatorGroupSpawnedEventArgs eventArgs) => OnBravatorGroupSpawned?.Invoke(this, eventArgs);

        public void WaveAdded(Wave wave) => OnWaveAdded?.Invoke(wave);

        public void WaveSpawned(WaveSpawnedEventArgs eventArgs) => OnWaveSpawned?.Invoke(this, eventArgs);

        public void WaveDefeated(WaveDefeatedEventArgs eventArgs) => OnWaveDefeated?.Invoke(this, eventArgs);

        public void BossAwakened() => OnBossAwakened?.Invoke();

        public void BossDefeated() => OnBossDefeated?.Invoke();

        public void BossCornerReserve(Corner corner) => OnBossCornerReserve?.Invoke(corner);

        public void EntityDealingHit() => OnEntityDealingHit?.Invoke();

        public void EntityDamaged(EntityDamagedEventArgs eventArgs) => OnEntityDamaged?.Invoke(this, eventArgs);

        public void PathNotFound(IFlowField flowField) => OnPathNotFound?.Invoke(flowField);

        /// <summary>
        /// With no subscribers, the arguments object is never constructed, because ?. skips
        /// evaluating the call's arguments; the same holds for the other wrappers below that build
        /// arguments.
        /// </summary>
        public void InGameEventAppeared(InGameEventCode code, IInGameEventParameters parameters)
        {
            OnInGameEventAppeared?.Invoke(this, new InGameEventAppearedEventArgs(code, parameters));
        }

        /// <summary>
        /// location may be null and is forwarded unchanged together with toDeck.
        /// </summary>
        public void CardAdded(Guid missionCardId, Point? location, bool toDeck)
        {
            OnCardAdded?.Invoke(this, new CardAddedEventArgs(missionCardId, location, toDeck));
        }

        /// <summary>
        /// CardPlayed and BravatorCardPlayed share CardPlayedEventArgs but raise separate events,
        /// so a subscriber to one does not see the other.
        /// </summary>
        public void CardPlayed(MissionCard missionCard)
        {
            OnCardPlayed?.Invoke(this, new CardPlayedEventArgs(missionCard));
        }

        public void BravatorCardPlayed(MissionCard missionCard)
        {
            OnBravatorCardPlayed?.Invoke(this, new CardPlayedEventArgs(missionCard));
        }

        public void CorruptionIncrementUpdated()
        {
            OnCorruptionIncrementUpdated?.Invoke(this, EventArgs.Empty);
        }

        public void HandCardCountChanged()
        {
            OnHandCardCountChanged?.Invoke(this, EventArgs.Empty);
        }

        public void AdviserChosen()
        {
            OnAdviserChosen?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only amountAdded is forwarded; the event carries no resulting total.
        /// </summary>
        public void GoldChanged(int amountAdded)
        {
            OnGoldChanged?.Invoke(this, new GoldChangedEventArgs(amountAdded));
        }

        public void GoldTick()
        {
            OnGoldTick?.Invoke();
        }

        public void DayStarted(DayStartedEventArgs eventArgs)
        {
            OnDayStarted?.Invoke(this, eventArgs);
        }

        public void NightStarted(NightStartedEventArgs eventArgs)
        {
            OnNightStarted?.Invoke(this, eventArgs);
        }

        public void RoadPartAdded(RoadPart roadPart)
        {
            OnRoadPartAdded?.Invoke(this, new RoadPartAddedEventArgs(roadPart));
        }

        public void RoadCompleted(Road road)
        {
            OnRoadCompleted?.Invoke(this, new RoadCompletedEventArgs(road));
        }

        public void BuildingAdded(IBuilding building)
        {
            OnBuildingAdded?.Invoke(this, new BuildingAddedEventArgs(building));
        }

        public void TowerAdded(Tower tower)
        {
            OnTowerAdded?.Invoke(tower);
        }

        public void LocationFogged(Point location)
        {
            OnLocationFogged?.Invoke(location);
        }

        public void CampAdded(ICamp camp)
        {
            OnCampAdded?.Invoke(this, new CampAddedEventArgs(camp));
        }

        public void CampMoved(ICamp camp)
        {
            OnCampMoved?.Invoke(this, new CampMovedEventArgs(camp));
        }

        public void CampRemoved(ICamp camp)
        {
            OnCampRemoved?.Invoke(this, new CampRemovedEventArgs(camp));
        }

        /// <summary>
        /// Event codes index the inherited registry by their underlying int value.
        /// </summary>
        protected override int GetIndex(MissionEvent eventEnum) => (int) eventEnum;

    }
}
