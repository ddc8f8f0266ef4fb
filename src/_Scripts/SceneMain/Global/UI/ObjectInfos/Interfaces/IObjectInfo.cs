/*
 * The set of data an info panel can show for a selected object: text, element, weapon, potion,
 * product, circle and participant-slot data, along with dictate and commander codes that come with
 * flags saying whether they can change. It also holds perks, area buff codes, extra stats and the
 * entity itself.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.ObjectInfos
{
    public interface IObjectInfo
    {
        string Title { get; }
        string Description { get; }
        ElementInfo ElementInfo { get; }
        WeaponInfo WeaponInfo { get; }
        PotionInfo[] PotionInfos { get; }
        List<IBorealProductInfo> BorealProductInfos { get; }
        CircleInfo CircleInfo { get; }
        List<ParticipantSlotInfo> ParticipantSlotInfos { get; }
        bool CanChangeDictate { get; }
        string DictateCode { get; }
        bool CanChangeCommander { get; }
        string CommanderCode { get; }
        List<Perk> Perks { get; }
        string[] AreaBuffCodes { get; }
        /// <summary>
        /// Nullable, so null marks an object that has no experience value to show.
        /// </summary>
        int? BorealUnitExperience { get; }
        /// <summary>
        /// Each extra stat is a pair of two strings.
        /// </summary>
        Tuple<string, string>[] OtherStats { get; }
        IEntityWithAttributes Entity { get; }
    }
}
