/*
 * Root container for all loaded game data, with five single settings-like sections and a long list
 * of typed collections, one property per data section. No property has an initializer, so a
 * section that is never assigned stays null and consumers must expect that. Most entry types carry
 * a string Code for lookups, but RoadModel, CorruptionLevelModel, StoryPageModel and
 * ResolutionModel have none. ElementModel, EnchantModel, RewardTypeModel, InGameEventModel and
 * TutorialStepModel key on an enum or int code instead of a string.
 */
using System.Collections.Generic;

namespace Bravator.Core.GameData.Models.Data
{
    public class GameDataModel
    {
        public Settings Settings { get; set; }
        public UiSettings UiSettings { get; set; }
        public SoundSettings SoundSettings { get; set; }
        /// <summary>
        /// Not a list but a nested attacker-to-defender table; its GetDamageMultiplier falls back
        /// to a neutral value when a pair is missing.
        /// </summary>
        public ElementPowersModel ElementPowers { get; set; }
        public BorealLevelsModel BorealLevels { get; set; }
        public List<RoadModel> Roads { get; set; }
        public List<VaultModel> Vaults { get; set; }
        public List<PlayerKeyModel> PlayerKeys { get; set; }
        public List<CardModel> Cards { get; set; }
        public List<TileModel> Tiles { get; set; }
        public List<BuildingModel> Buildings { get; set; }
        public List<ObstacleModel> Obstacles { get; set; }
        public List<AntiDecorationFieldModel> AntiDecorationFields { get; set; }
        /// <summary>
        /// TowerModel derives from BuildingModel, yet towers are kept in this list apart from
        /// Buildings.
        /// </summary>
        public List<TowerModel> Towers { get; set; }
        public List<FractionModel> Fractions { get; set; }
        public List<CampaignModel> Campaigns { get; set; }
        public List<ActModel> Acts { get; set; }
        public List<MissionModel> Missions { get; set; }
        public List<BiomeModel> Biomes { get; set; }
        public List<ElementModel> Elements { get; set; }
        public List<PerkModel> Perks { get; set; }
        /// <summary>
        /// Uses the same PerkModel type as Perks, but is kept as a separate list.
        /// </summary>
        public List<PerkModel> PerkTemplates { get; set; }
        public List<BuffModel> Buffs { get; set; }
        public List<SpellModel> Spells { get; set; }
        public List<EnchantModel> Enchants { get; set; }
        public List<ArtifactModel> Artifacts { get; set; }
        public List<AscensionModel> Ascensions { get; set; }
        public List<DictateModel> Dictates { get; set; }
        public List<CommanderModel> Commanders { get; set; }
        public List<CampModel> Camps { get; set; }
        public List<BravatorClanModel> BravatorClans { get; set; }
        public List<BravatorCommanderModel> BravatorCommanders { get; set; }
        public List<BravatorBossModel> BravatorBosses { get; set; }
        /// <summary>
        /// Typed as a list of BravatorModel.
        /// </summary>
        public List<BravatorModel> Orxes { get; set; }
        public List<WarriorModel> Warriors { get; set; }
        public List<WeaponModel> Weapons { get; set; }
        public List<BorealWeaponModel> BorealWeapons { get; set; }
        public List<CircleModel> Circles { get; set; }
        public List<RuneModel> Runes { get; set; }
        public List<ItemModel> Items { get; set; }
        public List<BulletModel> Bullets { get; set; }
        public List<BorderModel> Borders { get; set; }
        public List<StartLocationModel> StartLocations { get; set; }
        public List<PluginModel> Plugins { get; set; }
        public List<StatusModel> Statuses { get; set; }
        public List<RewardTypeModel> RewardTypes { get; set; }
        public List<QuestionModel> Questions { get; set; }
        public List<RewardModel> Rewards { get; set; }
        public List<TutorialStepModel> TutorialSteps { get; set; }
        public List<TutorialEventModel> TutorialEvents { get; set; }
        public List<NotifyMessageModel> NotifyMessages { get; set; }
        public List<InGameEventModel> InGameEvents { get; set; }
        public List<SpeechModel> Speeches { get; set; }
        public List<StoryPartModel> StoryParts { get; set; }
        public List<VaultOpenViewModel> VaultOpenViews { get; set; }
        public List<TooltipsModel> Tooltips { get; set; }
        public List<AnimationPresetModel> AnimationPresets { get; set; }
        public List<AnimationWithEventModel> AnimationsWithEvents { get; set; }
        public List<CardFormModel> CardFormPresets { get; set; }
        public List<AttributeModel> Attributes { get; set; }
        /// <summary>
        /// ResolutionModel compares by width and height, so two entries with the same size are
        /// equal under both Equals and ==.
        /// </summary>
        public List<ResolutionModel> Resolutions { get; set; }
        public List<CorruptionLevelModel> CorruptionLevels { get; set; }
        public List<StoryPageModel> StoryPages { get; set; }
    }
}
