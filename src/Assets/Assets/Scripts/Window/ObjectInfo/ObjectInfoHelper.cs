/*
 * Prepares contract and wonder data for the object info window: a list of participant slots and a
 * multi-line description text. Slot entries carry an icon key, a title and an optional
 * description, and are built from the contract, the wonder, or both. Participant titles combine
 * the unit's name and title. The description appends translated sections for the wonder and the
 * contract after the caller's own text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Contracts;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units;
using Bravator.Core.Domain.Wonders;
using Bravator.Core.GameData;
using Bravator.Core.LocalizationData;
using SceneMain.Helpers;

namespace SceneMain.Windows.ObjectInfo
{
    public static class ObjectInfoHelper
    {
        /// <summary>
        /// With a contract, the order is: contract participants, then free contract slots, then
        /// (when a wonder is also given) blocked slots and wonder-only participants. Without a
        /// contract, only the wonder's participants and its free slots up to ParticipantsLimit are
        /// listed.
        /// </summary>
        public static List<ParticipantSlotInfo> GetParticipantSlotInfos(IContractTarget contractTarget,
            IWonder wonder)
        {
            var participants = new List<ParticipantSlotInfo>();
            var contract = contractTarget.GetContract();
            if (contract != null)
            {
                foreach (var participant in contract.Participants)
                {
                    participants.Add(new ParticipantSlotInfo(participant.Data.Icon,
                        GetParticipantSlotTitleName(participant),
                        LocalizationDataManager.Translate("InfoParticipantContractSlotDescription")));
                }

                for (int i = 0; i < contract.FreeParticipantSlots; i++)
                {
                    participants.Add(new ParticipantSlotInfo("perk_empty",
                        LocalizationDataManager.Translate("InfoParticipantFreeSlotTitle"),
                        LocalizationDataManager.Translate(
                            "InfoParticipantContractSlotDescription")));
                }

                if (wonder != null)
                {
                    if (wonder.ParticipantsLimit != null)
                    {
                        // Blocked slots are the contract's total capacity minus the wonder's
                        // limit. For example, a capacity of 5 and a limit of 3 add two
                        // "perk_block_slot" entries. A zero or negative difference adds none.
                        var freeSlots = contract.MaxTotalNumberOfParticipants - wonder.ParticipantsLimit.Value;
                        for (int i = 0; i < freeSlots; i++)
                        {
                            participants.Add(new ParticipantSlotInfo("perk_block_slot",
                                LocalizationDataManager.Translate("InfoParticipantBurnedContractSlotTitle")));
                        }
                    }

                    if (wonder.Participants != null && wonder.Participants.Count > 0)
                    {
                        // Except removes units already listed from the contract. It also yields
                        // each remaining unit only once.
                        var wonderParticipantsExceptContract = wonder.Participants.Except(contract.Participants);
                        foreach (var wonderParticipant in wonderParticipantsExceptContract)
                        {
                            participants.Add(new ParticipantSlotInfo(wonderParticipant.Data.Icon,
                                GetParticipantSlotTitleName(wonderParticipant)));
                        }
                    }
                }
            }
            else if (wonder != null)
            {
                var hasParticipants = wonder.Participants != null && wonder.Participants.Count > 0;
                if (hasParticipants)
                {
                    foreach (var participant in wonder.Participants)
                    {
                        participants.Add(new ParticipantSlotInfo(participant.Data.Icon,
                            GetParticipantSlotTitleName(participant)));
                    }
                }

                if (wonder.ParticipantsLimit != null)
                {
                    // For example, a limit of 4 with 1 participant adds 3 empty slots. If the
                    // participants exceed the limit, the difference is negative and the loop adds
                    // nothing.
                    var freeSlots = hasParticipants
                        ? wonder.ParticipantsLimit.Value - wonder.Participants.Count
                        : wonder.ParticipantsLimit.Value;
                    for (int i = 0; i < freeSlots; i++)
                    {
                        participants.Add(new ParticipantSlotInfo("perk_empty",
                            LocalizationDataManager.Translate("InfoParticipantFreeSlotTitle")));
                    }
                }
            }

            // An empty result is returned as null rather than as an empty list.
            return participants.Count > 0 ? participants : null;
        }

        /// <summary>
        /// When neither contract nor wonder is given, the description comes back unchanged (or
        /// empty) with no newline. Otherwise every section is added with AppendLine, so the text
        /// ends with a line break.
        /// </summary>
        public static string GetExpandedDescription(IContract contract, IWonder wonder, string description = null)
        {
            if (contract == null && wonder == null)
            {
                return description ?? string.Empty;
            }

            var expandedDescription = new StringBuilder();

            if (!string.IsNullOrEmpty(description))
            {
                expandedDescription.AppendLine(description);
            }

            if (wonder != null)
            {
                expandedDescription.AppendLine(LocalizationDataManager.Translate("InfoObjectDescriptionWonderTitle"));
                var bountyDescription =
                    LocalizationDataManager.Translate("InfoObjectDescriptionWonderBounty");
                expandedDescription.AppendLine(string.Format(bountyDescription, wonder.Bounty));
            }

            if (contract != null)
            {
                expandedDescription.AppendLine(LocalizationDataManager.Translate("InfoObjectDescriptionContractTitle"));
                var bountyDescription =
                    LocalizationDataManager.Translate("InfoObjectDescriptionContractBounty");
                expandedDescription.AppendLine(string.Format(bountyDescription, contract.Bounty));

                var participantsCountDescription =
                    LocalizationDataManager.Translate("InfoObjectDescriptionContractParticipantsCount");
                // The count is shown as current over MaxActualNumberOfParticipants, for example
                // "2/4". This differs from the MaxTotalNumberOfParticipants used for the slot
                // list.
                expandedDescription.AppendLine(string.Format(participantsCountDescription,
                    $"{contract.Participants.Count}/{contract.MaxActualNumberOfParticipants}"));
                if (contract.ParticipantPerks.Count > 0)
                {
                    expandedDescription.AppendLine(LocalizationDataManager.Translate("InfoObjectDescriptionContractPerks"));
                    expandedDescription.AppendLine(PerkViewHelper.GetPerksFormattedDescriptionWithUnitedUpgrades(contract.ParticipantPerks));
                }
                // Only attack contracts list adaptation elements, shown comma-separated inside
                // square brackets.
                if (contract is IAttackContract attackContract && attackContract.AdaptationElementCodes.Count > 0)
                {
                    expandedDescription.AppendLine(LocalizationDataManager.Translate("InfoObjectDescriptionContractElements"));
                    expandedDescription.AppendLine("[" + string.Join(",",
                        attackContract.AdaptationElementCodes.Select(
                            ElementInfoHelper.GetFormattedElementCode)) + "]");
                }
            }

            return expandedDescription.ToString();
        }

        /// <summary>
        /// Every unit passed in must implement IBorealUnit, otherwise the cast throws. The result
        /// reads "UnitName (Title)".
        /// </summary>
        private static string GetParticipantSlotTitleName(IUnit unit)
        {
            return ((IBorealUnit)unit).UnitName + " (" + unit.Title + ")";
        }
    }
}
