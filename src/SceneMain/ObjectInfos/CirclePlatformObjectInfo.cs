/*
 * Info panel data for a circle platform, implemented directly on IObjectInfo: only the title,
 * description and circle details vary, and every other member is a fixed null, false or empty
 * value.
 */
using System;
using System.Collections.Generic;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.BorealProducts;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.LocalizationData;
using SceneMain.Helpers;

namespace SceneMain.ObjectInfos
{
    public class CirclePlatformObjectInfo : IObjectInfo
    {
        public string Title { get; }

        public string Description { get; }

        public CircleInfo CircleInfo { get; }

        public List<IBorealProductInfo> BorealProductInfos => null;

        public ElementInfo ElementInfo => null;

        public WeaponInfo WeaponInfo => null;

        public PotionInfo[] PotionInfos => null;

        public List<ParticipantSlotInfo> ParticipantSlotInfos => null;

        public bool CanChangeDictate => false;

        public string DictateCode => null;

        public bool CanChangeCommander => false;

        public string CommanderCode => null;

        public IEntityWithAttributes Entity => null;

        public string[] AreaBuffCodes => null;

        public int? BorealUnitExperience => null;

        /// <summary>
        /// Each read returns a new empty list, so anything added to it is gone on the next read.
        /// </summary>
        public List<Perk> Perks => new List<Perk>();

        /// <summary>
        /// An empty array rather than null, unlike the road, tower and relic infos.
        /// </summary>
        public Tuple<string, string>[] OtherStats => Array.Empty<Tuple<string, string>>();


        public CirclePlatformObjectInfo(CirclePlatform circlePlatform)
        {
            Title = LocalizationDataManager.Translate(circlePlatform.TitleTranslation);
            Description = CircleViewHelper.GetDescription(circlePlatform);
            // CircleInfo stays null until a circle has been created on the platform.
            if (circlePlatform.CircleCreated)
            {
                CircleInfo = new CircleInfo(circlePlatform);
            }
        }
    }
}
