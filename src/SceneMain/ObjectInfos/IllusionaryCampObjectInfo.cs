/*
 * Info panel data for an illusionary camp: only the title is translated, the base is given null
 * dictate and commander codes, and there is no description and there are no stat rows.
 */
using System;
using Bravator.Core;
using Bravator.Core.Domain.Camps;
using Bravator.Core.LocalizationData;

namespace SceneMain.ObjectInfos
{
    public class IllusionaryCampObjectInfo : BaseObjectInfo
    {
        public override string Title { get; }

        public override string Description => null;

        public override Tuple<string, string>[] OtherStats => null;


        /// <inheritdoc />
        public IllusionaryCampObjectInfo(IllusionaryCamp illusionaryCamp) : base(illusionaryCamp, dictateCode: null, commanderCode: null)
        {
            Title = LocalizationDataManager.Translate(illusionaryCamp.TitleTranslation);
        }
    }
}
