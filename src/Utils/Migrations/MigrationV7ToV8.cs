/*
 * Moves save data from content version 7 to 8 by recomputing each fraction's experience as 30 per
 * card in that fraction's list that the player has unsealed. It needs exactly version 7, both the
 * fraction save and the fraction cards save, and at least one fraction info. If any check fails,
 * it returns without writing data or the version. The fraction model is saved before version 8 is
 * written.
 */
using System.Linq;
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData.Models;
using UnityEngine;

namespace Utils.Migrations
{
    public static class MigrationV7ToV8
    {
        private const int NewContentVersion = 8;

        /// <summary>
        /// Card codes that count toward the "medieval" fraction; each unsealed code is checked
        /// against it with a linear Contains.
        /// </summary>
        private static string[] _medievalCards = new []
        {
            "runic_altar",
            "bastion_sharpshooter",
            "bastion_sniper",
            "runestone_road_deadend",
            "ability_tradingdeadline",
            "ability_duskbringer",
            "ability_solid_faith",
            "building_architect_camp",
            "building_lumberjack",
            "building_mine",
            "warrior_spearman",
            "rune_overgrowth",
            "rune_midas",
            "rune_transfiguration",
            "rune_kaum",
            "rune_reveal",
            "all_tower_chainhit",
            "all_tower_semiauto",
            "all_tower_poison",
            "all_tower_laser",
        };

        /// <summary>
        /// Card codes that count toward the "arabian" fraction, checked the same way.
        /// </summary>
        private static string[] _arabianCards = new[]
        {
            "arcofscribblers",
            "palace",
            "cairn_of_storms",
            "cairn_of_resilience",
            "temple",
            "mystic_crypt",
            "building_weapon_craftsman",
            "building_orator",
            "depository",
            "building_well",
            "oasis",
            "ability_speed_demons",
            "ability_weapon_grenades",
            "ability_weapon_shields",
            "ability_weapon_crossbow",
            "card_dictate_bounty_hunter",
            "card_dictate_titan_breaker",
            "card_dictate_moon_bravado",
            "card_dictate_rock",
            "card_dictate_shadow_amulet",
            "card_dictate_reveal",
            "building_sphinx",
            "card_commander_musician",
            "card_commander_initiate",
        };

        /// <summary>
        /// Experience per unsealed card; for example, 4 cards give 120.
        /// </summary>
        private static readonly int _newExperienceForLevel = 30;

        public static void Migrate(LocalStorage localStorage)
        {
            var contentVersion = localStorage.GetContentVersion();
            // Any other stored version, or none, skips the migration and leaves the version as it
            // is.
            if (contentVersion != 7)
            {
                Debug.Log($"{nameof(MigrationV7ToV8)} - {nameof(Migrate)}: SKIPPED!");
                return;
            }

            var fractionSaveModel = localStorage.Load<FractionSaveModel>(SaveModelCode.Fraction);
            if (fractionSaveModel == null)
            {
                Debug.Log($"{nameof(MigrationV7ToV8)} - {nameof(Migrate)}: SKIPPED! | Not fount {nameof(FractionSaveModel)}!");
                return;
            }

            var fractionCardsProgressSaveModel = localStorage.Load<FractionCardsProgressSaveModel>(SaveModelCode.FractionCards);
            if (fractionCardsProgressSaveModel == null)
            {
                Debug.Log($"{nameof(MigrationV7ToV8)} - {nameof(Migrate)}: SKIPPED! | Not fount {nameof(FractionCardsProgressSaveModel)}!");
                return;
            }

            if (fractionSaveModel.Infos == null || fractionSaveModel.Infos.Count == 0)
            {
                Debug.Log($"{nameof(MigrationV7ToV8)} - {nameof(Migrate)}: SKIPPED! | Faction infos has 0 items!");
                return;
            }

            // Each entry of Infos is split into its fraction key and info.
            foreach (var (fractionCode, fractionInfo) in fractionSaveModel.Infos)
            {
                var unsealedCardCount = 0;
                // Keys are matched as raw strings; a fraction with any other key keeps its
                // experience untouched.
                switch (fractionCode)
                {
                    case "medieval":
                        // Each matching entry in UnsealedCodes is counted, so a repeated code
                        // counts more than once.
                        unsealedCardCount = fractionCardsProgressSaveModel.UnsealedCodes.Count(code => _medievalCards.Contains(code));
                        break;
                    case "arabian":
                        unsealedCardCount = fractionCardsProgressSaveModel.UnsealedCodes.Count(code => _arabianCards.Contains(code));
                        break;
                    default:
                        continue;
                }

                // Replaces rather than adds to the old value; for example, 500 with 3 medieval
                // cards becomes 90.
                var newExperience = unsealedCardCount * _newExperienceForLevel;
                Debug.Log($"{nameof(MigrationV7ToV8)} - {nameof(Migrate)}: Change {fractionCode} | Card unsealed: {unsealedCardCount} | Experience value changed: {fractionInfo.Experience} => {newExperience}");
                fractionInfo.Experience = newExperience;
            }

            // Saved before the version bump. If the bump is never written, a rerun recomputes the
            // same values from the cards.
            localStorage.Save(SaveModelCode.Fraction, fractionSaveModel);
            Debug.Log($"{nameof(MigrationV7ToV8)} - {nameof(Migrate)}: APPLIED: {nameof(FractionSaveModel)} updated!");

            localStorage.SaveContentVersion(NewContentVersion);
        }
    }
}
