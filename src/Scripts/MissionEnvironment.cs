/*
 * Global access point for mission services. Start copies every reference from a
 * MissionEnvironmentVariables and marks the mission active. End marks it inactive and clears most
 * of the references. Callers read the static properties directly, as the player bar buttons do, so
 * reads made before the first Start or after End see null for the cleared services. Both IsActive
 * and MissionService serve as mission checks: the bravator deck button is shown only when IsActive
 * is true, and it counts mission cards only when MissionService is non-null.
 */
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Services;
using Bravator.Core.Domain.Transactions;
namespace Core {
    public static class MissionEnvironment {
        /// <summary>
        /// True from Start until End. The setter is private, so only those two methods change it.
        /// The bravator deck button uses it to decide whether it may appear.
        /// </summary>
        public static bool IsActive { get; private set; }
        /// <summary>
        /// Supplies mission data such as BravatorMissionCards, which the bravator button counts
        /// while a mission service exists.
        /// </summary>
        public static IMissionDataManager MissionDataManager { get; private set; }
        /// <summary>
        /// Mission-scoped messenger. The deck buttons register with it and subscribe to its events
        /// when a mission starts, and End sets it to null.
        /// </summary>
        public static MissionMessenger MissionMessenger { get; private set; }
        public static ElementObserver ElementObserver { get; private set; }
        public static IAntiDecorationObserver AntiDecorationObserver { get; private set; }
        public static StatusObserver StatusObserver { get; private set; }
        public static IPlayerDeckService PlayerDeckService { get; private set; }
        public static IWorldService WorldService { get; private set; }
        public static RedrawService RedrawService { get; private set; }
        public static SoilService SoilService { get; private set; }
        public static PathService PathService { get; private set; }
        public static FogService FogService { get; private set; }
        public static BossService BossService { get; private set; }
        public static WarriorService WarriorService { get; private set; }
        public static BravatorService BravatorService { get; private set; }
        public static GoldService GoldService { get; private set; }
        public static WaveService WaveService { get; private set; }
        public static ItemService ItemService { get; private set; }
        public static CastleService CastleService { get; private set; }
        public static IPerkService PerkService { get; private set; }
        public static DayNightService DayNightService { get; private set; }
        public static IHealService HealService { get; private set; }
        public static DamageService DamageService { get; private set; }
        /// <summary>
        /// Null before the first Start and after End, which is how the bravator card count tells
        /// campaign state from mission state.
        /// </summary>
        public static MissionService MissionService { get; private set; }
        public static ITransactionService TransactionService { get; private set; }
        public static MissionStatisticService MissionStatisticService { get; private set; }

        public static INomadLandService NomadLandService { get; private set; }

        public static ITargetObserver TargetObserver { get; private set; }
        public static MonoService MonoService { get; private set; }
        public static BlockedLocationService BlockedLocationService { get; private set; }
        public static IVillageService VillageService { get; private set; }
        public static BravatorDeckService BravatorDeckService { get; private set; }
        public static ICircleService CircleService { get; private set; }
        public static IWonderService WonderService { get; private set; }
        public static IBorealShopService BorealShopService { get; private set; }

        /// <summary>
        /// Copies each reference from the variables into the matching property, one assignment per
        /// property. Calling Start again without End overwrites all of them.
        /// </summary>
        public static void Start(MissionEnvironmentVariables missionEnvironmentVariables) {
            // Set before the copies, so IsActive is already true while the references are being
            // assigned.
            IsActive = true;
            MissionDataManager = missionEnvironmentVariables.MissionDataManager;
            MissionMessenger = missionEnvironmentVariables.MissionMessenger;
            ElementObserver = missionEnvironmentVariables.ElementObserver;
            AntiDecorationObserver = missionEnvironmentVariables.AntiDecorationObserver;
            StatusObserver = missionEnvironmentVariables.StatusObserver;
            PlayerDeckService = missionEnvironmentVariables.PlayerDeckService;
            WorldService = missionEnvironmentVariables.WorldService;
            RedrawService = missionEnvironmentVariables.RedrawService;
            SoilService = missionEnvironmentVariables.SoilService;
            PathService = missionEnvironmentVariables.PathService;
            FogService = missionEnvironmentVariables.FogService;
            BossService = missionEnvironmentVariables.BossService;
            WarriorService = missionEnvironmentVariables.WarriorService;
            BravatorService = missionEnvironmentVariables.BravatorService;
            GoldService = missionEnvironmentVariables.GoldService;
            WaveService = missionEnvironmentVariables.WaveService;
            ItemService = missionEnvironmentVariables.ItemService;
            CastleService = missionEnvironmentVariables.CastleService;
            PerkService = missionEnvironmentVariables.PerkService;
            DayNightService = missionEnvironmentVariables.DayNightService;
            DamageService = missionEnvironmentVariables.DamageService;
            MissionService = missionEnvironmentVariables.MissionService;
            MissionStatisticService = missionEnvironmentVariables.MissionStatisticService;
            NomadLandService = missionEnvironmentVariables.NomadLandService;
            TargetObserver = missionEnvironmentVariables.TargetObserver;
            MonoService = missionEnvironmentVariables.MonoService;
            BlockedLocationService = missionEnvironmentVariables.BlockedLocationService;
            VillageService = missionEnvironmentVariables.VillageService;
            BravatorDeckService = missionEnvironmentVariables.BravatorDeckService;
            TransactionService = missionEnvironmentVariables.TransactionService;
            HealService = missionEnvironmentVariables.HealService;
            CircleService = missionEnvironmentVariables.CircleService;
            WonderService = missionEnvironmentVariables.WonderService;
            BorealShopService = missionEnvironmentVariables.BorealShopService;
        }

        /// <summary>
        /// Sets IsActive to false and nulls most references. BlockedLocationService,
        /// BravatorDeckService, TransactionService, HealService, CircleService and WonderService
        /// keep their last values until the next Start replaces them, so reading those after End
        /// still returns the previous mission's objects.
        /// </summary>
        public static void End() {
            IsActive = false;
            MissionDataManager = null;
            MissionMessenger = null;
            ElementObserver = null;
            AntiDecorationObserver = null;
            StatusObserver = null;
            PlayerDeckService = null;
            WorldService = null;
            RedrawService = null;
            SoilService = null;
            PathService = null;
            FogService = null;
            BossService = null;
            WarriorService = null;
            BravatorService = null;
            GoldService = null;
            WaveService = null;
            ItemService = null;
            CastleService = null;
            PerkService = null;
            DayNightService = null;
            DamageService = null;
            MissionService = null;
            MissionStatisticService = null;
            NomadLandService = null;
            TargetObserver = null;
            MonoService = null;
            VillageService = null;
            BorealShopService = null;
        }
    }
}
