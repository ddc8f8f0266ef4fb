/*
 * Bundles every service and observer of one running mission into one object with settable
 * properties. MissionScope.Start fills it in stages, so a property read before its stage is null.
 * The observers and independent services come first. Next come the world, deck, redraw, mission
 * and transaction services. Last come the path, damage, heal, warrior, boss, bravator, wave and
 * bravator-deck services. The same object is stored as the active scope and handed back to the
 * caller.
 */
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Services;

namespace Bravator.Core.Domain.Environments
{
    public class MissionEnvironmentVariables
    {
        public IMissionDataManager MissionDataManager { get; set; }
        public MissionMessenger MissionMessenger { get; set; }
        public ElementObserver ElementObserver { get; set; }
        public IAntiDecorationObserver AntiDecorationObserver { get; set; }
        public StatusObserver StatusObserver { get; set; }
        public IPlayerDeckService PlayerDeckService { get; set; }
        public IWorldService WorldService { get; set; }
        public RedrawService RedrawService { get; set; }
        public SoilService SoilService { get; set; }
        public PathService PathService { get; set; }
        public FogService FogService { get; set; }
        public BossService BossService { get; set; }
        public WarriorService WarriorService { get; set; }
        public BravatorService BravatorService { get; set; }
        public GoldService GoldService { get; set; }
        public WaveService WaveService { get; set; }
        public ItemService ItemService { get; set; }
        public CastleService CastleService { get; set; }
        /// <summary>
        /// MissionScope casts PerkService, TargetObserver and PlayerDeckService back to their
        /// concrete classes, so other implementations of these interfaces break start-up.
        /// </summary>
        public IPerkService PerkService { get; set; }
        public DayNightService DayNightService { get; set; }
        public IHealService HealService { get; set; }
        public DamageService DamageService { get; set; }
        public MissionService MissionService { get; set; }
        public ITransactionService TransactionService { get; set; }
        public MissionStatisticService MissionStatisticService { get; set; }
        public INomadLandService NomadLandService { get; set; }
        public ITargetObserver TargetObserver { get; set; }
        public MonoService MonoService { get; set; }
        public BlockedLocationService BlockedLocationService { get; set; }
        public IVillageService VillageService { get; set; }
        public BravatorDeckService BravatorDeckService { get; set; }
        public ICircleService CircleService { get; set; }
        public IWonderService WonderService { get; set; }
        public IBorealShopService BorealShopService { get; set; }
    }
}
