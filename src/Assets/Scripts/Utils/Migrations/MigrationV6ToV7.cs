/*
 * Removes every card whose code is in a fixed list from the stored v6 campaign and records content
 * version 7. It reads the raw serialized text, deserializes it with YamlDotNet straight into
 * CampaignSaveModelv6 with no type mapping, filters Cards and saves the model back. It runs at
 * version 6 and also when no version is stored at all. With no campaign, only the version changes.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData.Models;
using Bravator.Core.SaveData.Models.ContentVersion6;
using UnityEngine;
using YamlDotNet.Serialization;

namespace Utils.Migrations
{
    public static class MigrationV6ToV7
    {
        private const int NewContentVersion = 7;

        /// <summary>
        /// Codes to remove. This is a plain array, so each check in Migrate is a linear scan
        /// through LINQ Contains with default, case-sensitive string equality.
        /// </summary>
        private static readonly string[] _bravatorCardCodes = new string[]
        {
            "ability_illusionist_curse_illusions",
            "ability_illusionist_fatigue",
            "ability_illusionist_invisible_orxes",
            "ability_illusionist_inactivity_punishment",
            "ability_death_knight_portals",
            "ability_death_knight_bravator_defence",
            "ability_death_knight_redirect_damage",
            "ability_death_knight_bravator_resurrection",

            "ability_less_downtime_tier_1",
            "ability_less_downtime_tier_2",
            "ability_less_downtime_tier_3",
            "ability_less_downtime_tier_4",
            "ability_less_downtime_tier_5",
            "ability_MoreBravatorLater_1",
            "ability_MoreBravatorLater_2",
            "ability_MoreBravatorLater_3",
            "ability_MoreBravatorLater_4",
            "ability_MoreBravatorLater_5",
            "ability_MoreArchers_1",
            "ability_MoreArchers_2",
            "ability_MoreArchers_3",
            "ability_MoreArchers_4",
            "ability_MoreArchers_5",
            "ability_MoreShields_1",
            "ability_MoreShields_2",
            "ability_MoreShields_3",
            "ability_MoreShields_4",
            "ability_MoreShields_5",
            "ability_MoreSwarms_1",
            "ability_MoreSwarms_2",
            "ability_MoreSwarms_3",
            "ability_MoreSwarms_4",
            "ability_MoreSwarms_5",
            "ability_BravatorCurseOfDoom_1",
            "ability_BravatorCurseOfDoom_2",
            "ability_BravatorCurseOfDoom_3",
            "ability_BravatorCurseOfDoom_4",
            "ability_BravatorCurseOfDoom_5",
            "ability_BravatorCurseOfFaith_1",
            "ability_BravatorCurseOfFaith_2",
            "ability_BravatorCurseOfFaith_3",
            "ability_BravatorCurseOfFaith_4",
            "ability_BravatorCurseOfFaith_5",
            "ability_BravatorCurseOfGlory_1",
            "ability_BravatorCurseOfGlory_2",
            "ability_BravatorCurseOfGlory_3",
            "ability_BravatorCurseOfGlory_4",
            "ability_BravatorCurseOfGlory_5",
            "ability_BravatorCurseOfGreed_1",
            "ability_BravatorCurseOfGreed_2",
            "ability_BravatorCurseOfGreed_3",
            "ability_BravatorCurseOfGreed_4",
            "ability_BravatorCurseOfGreed_5",

            "ability_HardToKill_1",
            "ability_HardToKill_2",
            "ability_HardToKill_3",
            "ability_HardToKill_4",
            "ability_HardToKill_5",
            "ability_HealthDamage_1",
            "ability_HealthDamage_2",
            "ability_HealthDamage_3",
            "ability_HealthDamage_4",
            "ability_HealthDamage_5",
            "ability_WeWillPunchYou_1",
            "ability_WeWillPunchYou_2",
            "ability_WeWillPunchYou_3",
            "ability_WeWillPunchYou_4",
            "ability_WeWillPunchYou_5",
            "ability_Speedy_1",
            "ability_Speedy_2",
            "ability_Speedy_3",
            "ability_Speedy_4",
            "ability_Speedy_5",
            "ability_HealUp_1",
            "ability_HealUp_2",
            "ability_HealUp_3",
            "ability_HealUp_4",
            "ability_HealUp_5",
        };

        public static void Migrate(LocalStorage localStorage)
        {
            var contentVersion = localStorage.GetContentVersion();
            // This guard differs from the other steps: a missing version does not skip. The step
            // runs when no version is stored or the version is exactly 6, and in both cases 7 is
            // written afterwards.
            if (contentVersion.HasValue && contentVersion != 6)
            {
                Debug.Log($"{nameof(MigrationV6ToV7)} - {nameof(Migrate)}: SKIPPED!");
                return;
            }

            // An empty campaign still raises the version below.
            if (!localStorage.TryGetSavedEntitySerializedString(SaveModelCode.Campaign, out var text))
            {
                Debug.Log($"{nameof(MigrationV6ToV7)} - {nameof(Migrate)}: APPLIED: CampaignSaveModel is empty!");
            }
            else
            {
                var deserializer = new Deserializer();
                // The stored data is already in v6 form, so it is read and written back as the
                // same type.
                var campaignSaveModel = deserializer.Deserialize<CampaignSaveModelv6>(text);

                // Builds a new list that keeps the order of the cards not in the list. For
                // example, codes [ability_Speedy_1, x, ability_HealUp_3, y] leave [x, y].
                var cards = new List<CardSaveModel>();
                foreach (var card in campaignSaveModel.Cards)
                {
                    if (!_bravatorCardCodes.Contains(card.Code))
                        cards.Add(card);
                }

                // Cards is an array, so the filtered list replaces it as a whole rather than being
                // edited in place.
                campaignSaveModel.Cards = cards.ToArray();
                localStorage.Save(SaveModelCode.Campaign, campaignSaveModel);
                Debug.Log($"{nameof(MigrationV6ToV7)} - {nameof(Migrate)}: APPLIED!");
            }

            // Raised even when there was no campaign.
            localStorage.SaveContentVersion(NewContentVersion);
        }
    }
}
