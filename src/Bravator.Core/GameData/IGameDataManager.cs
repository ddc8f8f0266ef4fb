/*
 * Read-only view of the static game catalogue that GameDataManager fills at construction. Each
 * property exposes a settings object, a code-keyed DataDictionary or a plain list. Only getters
 * are declared, so holders of this interface cannot replace a section, though the lists and
 * dictionaries returned are themselves mutable. AddResolution, ResetLocalizationCache and the
 * static Instance are not part of it, so code needing them must use the concrete class.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.GameData
{
    public interface IGameDataManager
    {
        Models.Settings Settings { get; }
        Models.UiSettings UiSettings { get; }
        SoundSettings SoundSettings { get; }
        ElementPowersModel ElementPowers { get; }
        BorealLevelsModel BorealLevels { get; }
        /// <summary>
        /// Keys are biome arrays compared by reference under the default comparer, so a lookup must
        /// use the array instance stored in the road model.
        /// </summary>
        Dictionary<BiomeCode[], RoadModel> Roads { get; }
        DataDictionary<string, PlayerKeyModel> PlayerKeys { get; }
        DataDictionary<string, CardModel> Cards { get; }
        DataDictionary<string, TileModel> Tiles { get; }
        /// <summary>
        /// In GameDataManager this also holds vault and tower entries beside plain buildings, so a
        /// tower code is found here as well as in Towers.
        /// </summary>
        DataDictionary<string, BuildingModel> Buildings { get; }
        DataDictionary<string, ObstacleModel> Obstacles { get; }
        DataDictionary<string, AntiDecorationFieldModel> AntiDecorationFields { get; }
        DataDictionary<string, TowerModel> Towers { get; }
        DataDictionary<string, FractionModel> Fractions { get; }
        DataDictionary<string, CampaignModel> Campaigns { get; }
        DataDictionary<string, ActModel> Acts { get; }
        DataDictionary<string, MissionModel> Missions { get; }
        DataDictionary<BiomeCode, BiomeModel> Biomes { get; }
        DataDictionary<ElementCode, ElementModel> Elements { get; }
        DataDictionary<string, PerkModel> Perks { get; }
        /// <summary>
        /// Kept apart from Perks although both hold PerkModel values; a code in one need not exist
        /// in the other.
        /// </summary>
        DataDictionary<string, PerkModel> PerkTemplates { get; }
        DataDictionary<string, BuffModel> Buffs { get; }
        DataDictionary<string, SpellModel> Spells { get; }
        DataDictionary<EnchantCode, EnchantModel> Enchants { get; }
        DataDictionary<string, ArtifactModel> Artifacts { get; }
        DataDictionary<string, AscensionModel> Ascensions { get; }
        DataDictionary<string, DictateModel> Dictates { get; }
        DataDictionary<string, CommanderModel> Commanders { get; }
        DataDictionary<string, CampModel> Camps { get; }
        DataDictionary<string, BravatorClanModel> BravatorClans { get; }
        DataDictionary<string, BravatorCommanderModel> BravatorCommanders { get; }
        DataDictionary<string, BravatorBossModel> BravatorBosses { get; }
        /// <summary>
        /// GameDataManager fills each unit's BravatorClan from BravatorClans when the unit has a
        /// clan code.
        /// </summary>
        DataDictionary<string, BravatorModel> Orxes { get; }
        DataDictionary<string, WarriorModel> Warriors { get; }
        DataDictionary<string, WeaponModel> Weapons { get; }
        DataDictionary<string, BorealWeaponModel> BorealWeapons { get; }
        DataDictionary<string, CircleModel> Circles { get; }
        DataDictionary<string, RuneModel> Runes { get; }
        DataDictionary<string, ItemModel> Items { get; }
        DataDictionary<string, BulletModel> Bullets { get; }
        DataDictionary<string, BorderModel> Borders { get; }
        DataDictionary<string, StartLocationModel> StartLocations { get; }
        DataDictionary<string, PluginModel> Plugins { get; }
        DataDictionary<string, StatusModel> Statuses { get; }
        DataDictionary<RewardTypeCode, RewardTypeModel> RewardTypes { get; }
        DataDictionary<string, QuestionModel> Questions { get; }
        DataDictionary<string, RewardModel> Rewards { get; }
        /// <summary>
        /// Keyed by an integer step code instead of a string.
        /// </summary>
        DataDictionary<int, TutorialStepModel> TutorialSteps { get; }
        DataDictionary<string, TutorialEventModel> TutorialEvents { get; }
        DataDictionary<string, NotifyMessageModel> NotifyMessages { get; }
        DataDictionary<InGameEventCode, InGameEventModel> InGameEvents { get; }
        DataDictionary<string, SpeechModel> Speeches { get; }
        DataDictionary<string, StoryPartModel> StoryParts { get; }
        DataDictionary<string, VaultOpenViewModel> VaultOpenViews { get; }
        DataDictionary<string, TooltipsModel> Tooltips { get; }
        DataDictionary<string, AnimationPresetModel> AnimationPresets { get; }
        DataDictionary<string, AnimationWithEventModel> AnimationsWithEvents { get; }
        DataDictionary<string, CardFormModel> CardFormPresets { get; }
        DataDictionary<AttributeEnum, AttributeModel> Attributes { get; }
        /// <summary>
        /// Exposed as a mutable List. The concrete manager adds to it only through AddResolution,
        /// which skips entries already present.
        /// </summary>
        List<ResolutionModel> Resolutions { get; }
        List<CorruptionLevelModel> CorruptionLevels { get; }
        List<StoryPageModel> StoryPages { get; }
    }
}
