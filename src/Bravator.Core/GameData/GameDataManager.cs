/*
 * Builds the game's catalogue of static data in one pass. The constructor asks an IDataLoader for
 * a single GameDataModel from the GameData directory, puts empty defaults in place of missing
 * sections, and indexes each list into a DataDictionary keyed by its Code. Plain buildings, vaults
 * and towers are merged into one Buildings index, and towers also keep their own index. Two
 * linking passes then run, because they need finished indexes: missions with a map code get their
 * map loaded from the Maps directory, and bravator units get their clan object looked up in
 * BravatorClans. The only mutating method afterwards is AddResolution, which appends to
 * Resolutions.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;
using Bravator.Core.GameData.Models.Data;
using Bravator.Core.LocalizationData;

namespace Bravator.Core.GameData
{
    public class GameDataManager : IGameDataManager
    {
        /// <summary>
        /// Directory name handed to IDataLoader.LoadAll for the whole data set.
        /// </summary>
        public const string DataDirectoryName = "GameData";
        /// <summary>
        /// Directory name handed to IDataLoader.LoadFromDirectory when a mission's map is loaded by
        /// its MapCode.
        /// </summary>
        public const string MapsDirectoryName = "Maps";

        /// <summary>
        /// Static access point with a public setter. The constructor does not assign it, so it
        /// stays null until the creating code stores an instance here.
        /// </summary>
        public static GameDataManager Instance { get; set; }

        public Models.Settings Settings { get; private set; }
        public Models.UiSettings UiSettings { get; private set; }
        public SoundSettings SoundSettings { get; private set; }
        public ElementPowersModel ElementPowers { get; private set; }
        public BorealLevelsModel BorealLevels { get; private set; }
        /// <summary>
        /// The default dictionary comparer compares array keys by reference. A lookup therefore
        /// finds an entry only with the very array instance held by its RoadModel, not with a new
        /// array of equal contents.
        /// </summary>
        public Dictionary<BiomeCode[], RoadModel> Roads { get; private set; }
        public DataDictionary<string, PlayerKeyModel> PlayerKeys { get; private set; }
        public DataDictionary<string, CardModel> Cards { get; private set; }
        public DataDictionary<string, TileModel> Tiles { get; private set; }
        /// <summary>
        /// Holds plain buildings, vaults and towers together. A tower is reachable by code both
        /// here and in Towers, as the same object.
        /// </summary>
        public DataDictionary<string, BuildingModel> Buildings { get; private set; }
        public DataDictionary<string, ObstacleModel> Obstacles { get; private set; }
        public DataDictionary<string, AntiDecorationFieldModel> AntiDecorationFields { get; private set; }
        public DataDictionary<string, TowerModel> Towers { get; private set; }
        public DataDictionary<string, FractionModel> Fractions { get; private set; }
        public DataDictionary<string, CampaignModel> Campaigns { get; private set; }
        public DataDictionary<string, ActModel> Acts { get; private set; }
        public DataDictionary<string, MissionModel> Missions { get; private set; }
        public DataDictionary<BiomeCode, BiomeModel> Biomes { get; private set; }
        public DataDictionary<ElementCode, ElementModel> Elements { get; private set; }
        public DataDictionary<string, PerkModel> Perks { get; private set; }
        /// <summary>
        /// Separate PerkModel index built from its own PerkTemplates list, so a code present here
        /// need not exist in Perks.
        /// </summary>
        public DataDictionary<string, PerkModel> PerkTemplates { get; private set; }
        public DataDictionary<string, BuffModel> Buffs { get; private set; }
        public DataDictionary<string, SpellModel> Spells { get; private set; }
        public DataDictionary<EnchantCode, EnchantModel> Enchants { get; private set; }
        public DataDictionary<string, ArtifactModel> Artifacts { get; private set; }
        public DataDictionary<string, AscensionModel> Ascensions { get; private set; }
        public DataDictionary<string, DictateModel> Dictates { get; private set; }
        public DataDictionary<string, CommanderModel> Commanders { get; private set; }
        public DataDictionary<string, CampModel> Camps { get; private set; }
        public DataDictionary<string, BravatorClanModel> BravatorClans { get; private set; }
        public DataDictionary<string, BravatorCommanderModel> BravatorCommanders { get; private set; }
        public DataDictionary<string, BravatorBossModel> BravatorBosses { get; private set; }
        /// <summary>
        /// After construction, each unit with a BravatorClanCode carries its looked-up clan in
        /// BravatorClan.
        /// </summary>
        public DataDictionary<string, BravatorModel> Orxes { get; private set; }
        public DataDictionary<string, WarriorModel> Warriors { get; private set; }
        public DataDictionary<string, WeaponModel> Weapons { get; private set; }
        public DataDictionary<string, BorealWeaponModel> BorealWeapons { get; private set; }
        public DataDictionary<string, CircleModel> Circles { get; private set; }
        public DataDictionary<string, RuneModel> Runes { get; private set; }
        public DataDictionary<string, ItemModel> Items { get; private set; }
        public DataDictionary<string, BulletModel> Bullets { get; private set; }
        public DataDictionary<string, BorderModel> Borders { get; private set; }
        public DataDictionary<string, StartLocationModel> StartLocations { get; private set; }
        public DataDictionary<string, PluginModel> Plugins { get; private set; }
        public DataDictionary<string, StatusModel> Statuses { get; private set; }
        public DataDictionary<RewardTypeCode, RewardTypeModel> RewardTypes { get; private set; }
        public DataDictionary<string, QuestionModel> Questions { get; private set; }
        public DataDictionary<string, RewardModel> Rewards { get; private set; }
        /// <summary>
        /// Tutorial steps are indexed by integer code rather than by string.
        /// </summary>
        public DataDictionary<int, TutorialStepModel> TutorialSteps { get; private set; }
        public DataDictionary<string, TutorialEventModel> TutorialEvents { get; private set; }
        public DataDictionary<string, NotifyMessageModel> NotifyMessages { get; private set; }
        public DataDictionary<InGameEventCode, InGameEventModel> InGameEvents { get; private set; }
        public DataDictionary<string, SpeechModel> Speeches { get; private set; }
        public DataDictionary<string, StoryPartModel> StoryParts { get; private set; }
        public DataDictionary<string, VaultOpenViewModel> VaultOpenViews { get; private set; }
        public DataDictionary<string, TooltipsModel> Tooltips { get; private set; }
        public DataDictionary<string, AnimationPresetModel> AnimationPresets { get; private set; }
        public DataDictionary<string, AnimationWithEventModel> AnimationsWithEvents { get; private set; }
        public DataDictionary<string, CardFormModel> CardFormPresets { get; private set; }
        public DataDictionary<AttributeEnum, AttributeModel> Attributes { get; private set; }
        /// <summary>
        /// Plain list, not indexed. AddResolution only appends entries the list does not already
        /// contain.
        /// </summary>
        public List<ResolutionModel> Resolutions { get; private set; }
        public List<CorruptionLevelModel> CorruptionLevels { get; private set; }
        public List<StoryPageModel> StoryPages { get; private set; }

        public GameDataManager(IDataLoader dataLoader)
        {
            // A null result from LoadAll is treated as an empty data set, so every section below
            // falls back to its default instead of throwing on access.
            var data = dataLoader.LoadAll<GameDataModel>(DataDirectoryName) ?? new GameDataModel();
            // Buildings must be non-null before the Concat call below, because Enumerable.Concat
            // throws ArgumentNullException on a null source. Vaults and Towers get the same
            // protection inline.
            data.Buildings ??= new List<BuildingModel>();
            // Settings-style sections are never null after construction: a missing section becomes
            // a freshly constructed default object.
            Settings = data.Settings ?? new Models.Settings();
            UiSettings = data.UiSettings ?? new Models.UiSettings();
            SoundSettings = data.SoundSettings ?? new SoundSettings();
            ElementPowers = data.ElementPowers ?? new ElementPowersModel();
            BorealLevels = data.BorealLevels ?? new BorealLevelsModel();
            // ToDictionary throws on a null Biomes key and on two roads holding the same array
            // instance. A missing Roads list yields an empty dictionary.
            Roads = (data.Roads ?? new List<RoadModel>()).ToDictionary(x => x.Biomes);
            // Each Create call receives the raw section list, which is null when the section is
            // absent, and keys its entries by Code.
            PlayerKeys = DataDictionary<string, PlayerKeyModel>.Create(data.PlayerKeys, x => x.Code);
            Cards = DataDictionary<string, CardModel>.Create(data.Cards, x => x.Code);
            Tiles = DataDictionary<string, TileModel>.Create(data.Tiles, x => x.Code);
            // The merge order is plain buildings, then vaults, then towers, all typed as
            // BuildingModel. For example, one building, one vault and two towers with distinct
            // codes give four entries.
            Buildings = DataDictionary<string, BuildingModel>.Create(data.Buildings.Concat<BuildingModel>(data.Vaults ?? new List<VaultModel>()).Concat(data.Towers ?? new List<TowerModel>()), x => x.Code);
            Obstacles = DataDictionary<string, ObstacleModel>.Create(data.Obstacles, x => x.Code);
            AntiDecorationFields = DataDictionary<string, AntiDecorationFieldModel>.Create(data.AntiDecorationFields, x => x.Code);
            // Towers are indexed a second time from the same list, so their instances are shared
            // with Buildings.
            Towers = DataDictionary<string, TowerModel>.Create(data.Towers, x => x.Code);
            Fractions = DataDictionary<string, FractionModel>.Create(data.Fractions, x => x.Code);
            Campaigns = DataDictionary<string, CampaignModel>.Create(data.Campaigns, x => x.Code);
            Acts = DataDictionary<string, ActModel>.Create(data.Acts, x => x.Code);
            Missions = DataDictionary<string, MissionModel>.Create(data.Missions, x => x.Code);
            Biomes = DataDictionary<BiomeCode, BiomeModel>.Create(data.Biomes, x => x.Code);
            Elements = DataDictionary<ElementCode, ElementModel>.Create(data.Elements, x => x.Code);
            Perks = DataDictionary<string, PerkModel>.Create(data.Perks, x => x.Code);
            PerkTemplates = DataDictionary<string, PerkModel>.Create(data.PerkTemplates, x => x.Code);
            Buffs = DataDictionary<string, BuffModel>.Create(data.Buffs, x => x.Code);
            Spells = DataDictionary<string, SpellModel>.Create(data.Spells, x => x.Code);
            Enchants = DataDictionary<EnchantCode, EnchantModel>.Create(data.Enchants, x => x.Code);
            Artifacts = DataDictionary<string, ArtifactModel>.Create(data.Artifacts, x => x.Code);
            Ascensions = DataDictionary<string, AscensionModel>.Create(data.Ascensions, x => x.Code);
            Dictates = DataDictionary<string, DictateModel>.Create(data.Dictates, x => x.Code);
            Commanders = DataDictionary<string, CommanderModel>.Create(data.Commanders, x => x.Code);
            Camps = DataDictionary<string, CampModel>.Create(data.Camps, x => x.Code);
            BravatorClans = DataDictionary<string, BravatorClanModel>.Create(data.BravatorClans, x => x.Code);
            BravatorCommanders = DataDictionary<string, BravatorCommanderModel>.Create(data.BravatorCommanders, x => x.Code);
            BravatorBosses = DataDictionary<string, BravatorBossModel>.Create(data.BravatorBosses, x => x.Code);
            // Bravator units are indexed here. Each unit's clan link is filled in only after all
            // indexes exist.
            Orxes = DataDictionary<string, BravatorModel>.Create(data.Orxes, x => x.Code);
            Warriors = DataDictionary<string, WarriorModel>.Create(data.Warriors, x => x.Code);
            Weapons = DataDictionary<string, WeaponModel>.Create(data.Weapons, x => x.Code);
            BorealWeapons = DataDictionary<string, BorealWeaponModel>.Create(data.BorealWeapons, x => x.Code);
            Circles = DataDictionary<string, CircleModel>.Create(data.Circles, x => x.Code);
            Runes = DataDictionary<string, RuneModel>.Create(data.Runes, x => x.Code);
            Items = DataDictionary<string, ItemModel>.Create(data.Items, x => x.Code);
            Bullets = DataDictionary<string, BulletModel>.Create(data.Bullets, x => x.Code);
            Borders = DataDictionary<string, BorderModel>.Create(data.Borders, x => x.Code);
            StartLocations = DataDictionary<string, StartLocationModel>.Create(data.StartLocations, x => x.Code);
            Plugins = DataDictionary<string, PluginModel>.Create(data.Plugins, x => x.Code);
            Statuses = DataDictionary<string, StatusModel>.Create(data.Statuses, x => x.Code);
            RewardTypes = DataDictionary<RewardTypeCode, RewardTypeModel>.Create(data.RewardTypes, x => x.Code);
            Questions = DataDictionary<string, QuestionModel>.Create(data.Questions, x => x.Code);
            Rewards = DataDictionary<string, RewardModel>.Create(data.Rewards, x => x.Code);
            TutorialSteps = DataDictionary<int, TutorialStepModel>.Create(data.TutorialSteps, x => x.Code);
            TutorialEvents = DataDictionary<string, TutorialEventModel>.Create(data.TutorialEvents, x => x.Code);
            NotifyMessages = DataDictionary<string, NotifyMessageModel>.Create(data.NotifyMessages, x => x.Code);
            InGameEvents = DataDictionary<InGameEventCode, InGameEventModel>.Create(data.InGameEvents, x => x.Code);
            Speeches = DataDictionary<string, SpeechModel>.Create(data.Speeches, x => x.Code);
            StoryParts = DataDictionary<string, StoryPartModel>.Create(data.StoryParts, x => x.Code);
            VaultOpenViews = DataDictionary<string, VaultOpenViewModel>.Create(data.VaultOpenViews, x => x.Code);
            Tooltips = DataDictionary<string, TooltipsModel>.Create(data.Tooltips, x => x.Code);
            AnimationPresets = DataDictionary<string, AnimationPresetModel>.Create(data.AnimationPresets, x => x.Code);
            AnimationsWithEvents = DataDictionary<string, AnimationWithEventModel>.Create(data.AnimationsWithEvents, x => x.Code);
            CardFormPresets = DataDictionary<string, CardFormModel>.Create(data.CardFormPresets, x => x.Code);
            Attributes = DataDictionary<AttributeEnum, AttributeModel>.Create(data.Attributes, x => x.Code);
            // List sections default to empty lists, so callers can enumerate them without null
            // checks.
            Resolutions = data.Resolutions ?? new List<ResolutionModel>();
            CorruptionLevels = data.CorruptionLevels ?? new List<CorruptionLevelModel>();
            StoryPages = data.StoryPages ?? new List<StoryPageModel>();

            // This pass runs after Missions is built. Missions with a null or empty MapCode are
            // skipped and keep whatever Map they already had.
            foreach (var mission in Missions.Values.Where(x => !string.IsNullOrEmpty(x.MapCode)))
            {
                // This makes one loader call per qualifying mission, and the loader's result is
                // assigned as it is.
                mission.Map = dataLoader.LoadFromDirectory<MapModel>(mission.MapCode, MapsDirectoryName);
            }

            // This pass must come after the BravatorClans index is built, because each unit's clan
            // is looked up there. Units without a clan code are left untouched.
            foreach (var bravator in Orxes.Values.Where(x => !string.IsNullOrEmpty(x.BravatorClanCode)))
            {
                // BravatorClan is marked YamlIgnore, so this lookup is what fills it. What GetItem
                // returns for an unknown code is decided by DataDictionary.
                bravator.BravatorClan = BravatorClans.GetItem(bravator.BravatorClanCode);
            }
        }

        /// <summary>
        /// Contains uses ResolutionModel's Equals, which is reference equality unless that type
        /// overrides it. A model already in the list is not added twice.
        /// </summary>
        public void AddResolution(ResolutionModel resolution)
        {
            if (!Resolutions.Contains(resolution))
            {
                Resolutions.Add(resolution);
            }
        }

        /// <summary>
        /// Forwards to the static LocalizationDataManager cache; this class keeps no localization
        /// data of its own.
        /// </summary>
        public void ResetLocalizationCache()
        {
            LocalizationDataManager.ResetCache();
        }
    }
}
