/*
 * Builds the info panel data for a camp: the base gets an optional weapon slot, no shop products,
 * and the camp's dictate and commander flags and codes; the constructor adds a translated title
 * and the stat rows.
 */
using System;
using System.Collections.Generic;
using Bravator.Core;
using Bravator.Core.Domain.Camps;
using Bravator.Core.GameData;
using Bravator.Core.LocalizationData;

namespace SceneMain.ObjectInfos
{
    public class CampObjectInfo : BaseObjectInfo
    {
        public override string Title { get; }

        public override string Description => null;

        public override Tuple<string, string>[] OtherStats { get; }


        public CampObjectInfo(Camp camp) : base(camp, GetWeaponInfo(camp), null, camp.CanChangeDictate, camp.DictateCode, 
            camp.CanChangeCommander, camp.CommanderCode)
        {
            Title = LocalizationDataManager.Translate(camp.TitleTranslation);
            OtherStats = GetOtherStats(camp);
        }

        /// <summary>
        /// There is no weapon info when the weapon cannot be changed; otherwise an empty code falls
        /// back to the "weapon_empty" item so the slot still shows.
        /// </summary>
        private static WeaponInfo GetWeaponInfo(Camp camp)
        {
            if (!camp.CanChangeWeapon)
            {
                return null;
            }

            var code = string.IsNullOrEmpty(camp.WeaponCode) ? "weapon_empty" : camp.WeaponCode;
            return new WeaponInfo(GameDataManager.Instance.Weapons.GetItem(code));
        }

        /// <summary>
        /// The warrior row is always present, so 4 warriors of 6 gives "4/6"; the rune row appears
        /// only when the camp has rune slots.
        /// </summary>
        private static Tuple<string, string>[] GetOtherStats(Camp camp)
        {
            var warriorText =
                $"{camp.WarriorsCount}/{camp.MaxUnitsCount}";

            var list = new List<Tuple<string, string>>
            {
                new Tuple<string, string>(
                    LocalizationDataManager.Translate("InfoSelectedWarriors"),
                    warriorText),
            };
            
            if (camp.RuneSlotCount > 0)
            {
                var runesText =
                    $"{camp.RunePerks.Count}/{camp.RuneSlotCount}";
                list.Add(new Tuple<string, string>(
                    LocalizationDataManager.Translate("InfoSelectedRuneSlots"),
                    runesText));
            }

            return list.ToArray();
        }
    }
}
