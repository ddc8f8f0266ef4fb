/*
 * Builds the info panel data for a castle; it uses the castle's Title as-is, without translating
 * it, and adds a fixed set of stat rows.
 */
using System;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.LocalizationData;

namespace SceneMain.ObjectInfos
{
    public class CastleObjectInfo : BaseObjectInfo
    {
        public override string Title { get; }

        public override string Description => null;

        public override Tuple<string, string>[] OtherStats { get; }


        public CastleObjectInfo(Castle entity) : base(entity)
        {
            Title = entity.Title;
            OtherStats = GetOtherStats(entity);
        }

        /// <summary>
        /// Always returns three rows in this order: segment count, tower count, then runes used
        /// over slots. Unlike the camp and building infos, the rune row stays even with no slots
        /// and shows "0/0".
        /// </summary>
        private static Tuple<string, string>[] GetOtherStats(Castle castle)
        {
            var runesText = $"{castle.RunePerks.Count}/{castle.RuneSlotCount}";

            var list = new[]
            {
                new Tuple<string, string>(
                    LocalizationDataManager.Translate("InfoSelectedSegments"),
                    castle.CastleParts.Count.ToString()),
                new Tuple<string, string>(
                    LocalizationDataManager.Translate("InfoSelectedTowers"),
                    castle.Towers.Count.ToString()),
                new Tuple<string, string>(
                    LocalizationDataManager.Translate("InfoSelectedRuneSlots"),
                    runesText)
            };
            return list;
        }
    }
}
