/*
 * Holds the data shown in the object info window for an entity. BaseObjectInfo stores the values
 * passed to its constructor. It also derives element info and area buff codes when the entity
 * implements the matching interfaces, and reads perks from the entity on every access.
 * BorealUnitObjectInfo computes weapon, potion and experience data in static helpers, passes them
 * to the base constructor, and then sets title, description and extra stats.
 */
using System;
using Bravator.Core;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.Units;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using Bravator.Core.Domain;
using SceneMain.Windows.ObjectInfo;

namespace SceneMain.ObjectInfos
{
    public abstract class BaseObjectInfo : IObjectInfo
    {
        public abstract string Title { get; }
        public abstract string Description { get; }
        public abstract Tuple<string, string>[] OtherStats { get; }
        public ElementInfo ElementInfo { get; }
        public WeaponInfo WeaponInfo { get; }
        public PotionInfo[] PotionInfos { get; }
        public System.Collections.Generic.List<IBorealProductInfo> BorealProductInfos { get; }
        public CircleInfo CircleInfo { get; }
        public System.Collections.Generic.List<ParticipantSlotInfo> ParticipantSlotInfos { get; }
        public bool CanChangeDictate { get; }
        public string DictateCode { get; }
        public bool CanChangeCommander { get; }
        public string CommanderCode { get; }
        /// <summary>
        /// Not a snapshot: each read returns the entity's current perk list.
        /// </summary>
        public System.Collections.Generic.List<Perk> Perks => _entity.Perks;
        public string[] AreaBuffCodes { get; }
        public int? BorealUnitExperience { get; }
        public IEntityWithAttributes Entity => _entity;
        private readonly IEntityWithPerks _entity;

        protected BaseObjectInfo(IEntityWithPerks entity, WeaponInfo weaponInfo = null, PotionInfo[] potionInfos = null, bool canChangeDictate = false, string dictateCode = null, bool canChangeCommander = false, string commanderCode = null, CircleInfo circleInfo = null, System.Collections.Generic.List<IBorealProductInfo> productInfos = null, System.Collections.Generic.List<ParticipantSlotInfo> participantSlotInfos = null, int? borealUnitExperience = null)
        {
            _entity = entity;
            WeaponInfo = weaponInfo;
            PotionInfos = potionInfos;
            CircleInfo = circleInfo;
            ParticipantSlotInfos = participantSlotInfos;
            CanChangeDictate = canChangeDictate;
            DictateCode = dictateCode;
            CanChangeCommander = canChangeCommander;
            CommanderCode = commanderCode;
            BorealProductInfos = productInfos;
            BorealUnitExperience = borealUnitExperience;

            // ElementInfo and AreaBuffCodes stay null for entities that lack an element or buffs.
            if (entity is IEntityWithElement entityWithElement)
            {
                ElementInfo = ElementInfoHelper.GetElementInfo(entityWithElement.Element);
            }

            if (entity is IEntityWithBuffs entityWithBuffs)
            {
                AreaBuffCodes = entityWithBuffs.AreaBuffCodes;
            }
        }
    }

    public class BorealUnitObjectInfo : BaseObjectInfo
    {
        public override string Title { get; }
        public override string Description { get; }
        public override Tuple<string, string>[] OtherStats { get; }
        
        /// <summary>
        /// The helpers are static because they run in the base constructor's argument list, before
        /// the instance exists. Title shows the unit's name and Description its Title.
        /// </summary>
        public BorealUnitObjectInfo(IBorealUnit borealUnit)
            : base(borealUnit, GetWeaponInfo(borealUnit), GetPotionInfo(borealUnit), borealUnitExperience: borealUnit.Experience)
        {
            Title = borealUnit.UnitName;
            Description = borealUnit.Title;
            OtherStats = GetOtherStats(borealUnit);
        }
        
        private static WeaponInfo GetWeaponInfo(IBorealUnit borealUnit)
        {           
            // A null or empty weapon code yields a placeholder WeaponInfo built from fixed keys
            // and an empty-weapon icon. Otherwise the weapon data is looked up by code.
            if (string.IsNullOrEmpty(borealUnit.WeaponCode))
            {
                return new WeaponInfo("WeaponEmptyTitle", "WeaponBorealEmptyDescription", "weapon_icons/perk_empty_weapon");
            }

            return new WeaponInfo(GameDataManager.Instance.BorealWeapons.GetItem(borealUnit.WeaponCode));
        }

        private static PotionInfo[] GetPotionInfo(IBorealUnit borealUnit)
        {
            // Returns null rather than an empty array when no potions are equipped. Otherwise it
            // returns one PotionInfo per potion, in equipped order.
            if (borealUnit.EquippedHealPotions.IsNullOrEmpty())
                return null;

            PotionInfo[] result = new PotionInfo[borealUnit.EquippedHealPotions.Count];
            for (int i = 0; i < borealUnit.EquippedHealPotions.Count; i++)
            {
                BorealHealPotion healPotion = borealUnit.EquippedHealPotions[i];
                result[i] = new PotionInfo(healPotion);
            }

            return result;
        }
        
        /// <summary>
        /// A single row: the translated label paired with the collected souls count as text.
        /// </summary>
        private static Tuple<string, string>[] GetOtherStats(IBorealUnit borealUnit)
        {
            return new Tuple<string, string>[]
            {
                new(LocalizationDataManager.Translate("CollectedSoulsTitle"), borealUnit.CollectedSouls.ToString())
            };
        }
    }
}
