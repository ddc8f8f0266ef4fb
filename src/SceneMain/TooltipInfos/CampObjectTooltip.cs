/*
 * Builds one tooltip for a warrior camp. It has an element-colored localized title and a body line
 * counting the camp's alive units against all of its units.
 */
using System.Linq;
using System.Text;
using Bravator.Core.Domain.Camps;
using Bravator.Core.Domain.Enums;
using Bravator.Core.LocalizationData;

namespace SceneMain.TooltipInfos
{
    public class CampObjectTooltip : BaseObjectTooltip
    {
        public override TooltipInfo[] Tooltips { get; }

        public CampObjectTooltip(IWarriorCamp camp) : base(camp)
        {
            var tooltipInfo = new TooltipInfo(GetColoredTitle(LocalizationDataManager.Translate(camp.TitleTranslation)),
                GetDescription(camp), false, ElementInfo);

            Tooltips = new[] { tooltipInfo };
        }

        private static string GetDescription(IWarriorCamp camp)
        {
            var descriptionBuilder = new StringBuilder();
            
            // Units are counted twice: first those whose AliveState is Alive, then all of them.
            // For example, 3 alive out of 5 gives the translated label followed by ": 3/5".
            descriptionBuilder.AppendLine($"{LocalizationDataManager.Translate("InfoSelectedUnitCount")}: {camp.Units.Count(x => x.AliveState == AliveState.Alive)}/{camp.Units.Count}");

            return descriptionBuilder.ToString();
        }
    }
}
