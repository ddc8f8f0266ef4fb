/*
 * Describes one bookmark group for the encyclopedia and maps group types to faction codes.
 * EncyclopediaGroup pairs a group with an exclamation flag, as built in BaseEncyclopediaState. The
 * extension methods turn the four faction groups into the same lowercase codes
 * BaseEncyclopediaState uses for faction lookups, or into FactionCode values.
 */
using Bravator.Core.GameData.Enums;

namespace SceneEncyclopedia
{
    public class EncyclopediaGroup
    {
        public EncyclopediaGroupType GroupType { get; }
        public bool HasExclamation { get; }

        public EncyclopediaGroup(EncyclopediaGroupType groupType, bool hasExclamation)
        {
            GroupType = groupType;
            HasExclamation = hasExclamation;
        }

        public string GetFractionCode()
        {
            // These are the same strings passed to TryAddFaction; neutral, artifact, bravator and
            // any other non-faction group get null.
            switch (GroupType)
            {
                case EncyclopediaGroupType.Medieval: return "medieval";
                case EncyclopediaGroupType.Arabian: return "arabian";
                case EncyclopediaGroupType.Asian: return "asian";
                case EncyclopediaGroupType.Slav: return "slav";
                default: return null;
            }
        }
    }

    public static class EncyclopediaGroupTypeExtensions
    {
        public static string ToFactionCodeString(this EncyclopediaGroupType groupType)
        {
            switch (groupType)
            {
                case EncyclopediaGroupType.Medieval: return "medieval";
                case EncyclopediaGroupType.Arabian: return "arabian";
                case EncyclopediaGroupType.Asian: return "asian";
                case EncyclopediaGroupType.Slav: return "slav";
                default: return null;
            }
        }

        public static FactionCode ToFactionCode(this EncyclopediaGroupType groupType)
        {
            switch (groupType)
            {
                case EncyclopediaGroupType.Medieval: return FactionCode.Medieval;
                case EncyclopediaGroupType.Arabian: return FactionCode.Arabian;
                case EncyclopediaGroupType.Asian: return FactionCode.Asian;
                case EncyclopediaGroupType.Slav: return FactionCode.Slav;
                // Unlike the two string mappings, a non-faction group throws here instead of
                // returning null.
                default: throw new System.ArgumentOutOfRangeException(nameof(groupType), groupType, null);
            }
        }
    }
}
