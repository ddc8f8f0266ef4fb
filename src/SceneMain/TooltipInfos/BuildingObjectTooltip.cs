/*
 * Builds a single tooltip for a building. The title is localized and colored by the entity's
 * element. The body is a road description for roads, or a current/maximum health line for every
 * other building type.
 */
using System.Text;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.LocalizationData;

namespace SceneMain.TooltipInfos
{
    public class BuildingObjectTooltip : BaseObjectTooltip
    {
        public override TooltipInfo[] Tooltips { get; }

        public BuildingObjectTooltip(IAliveEntity entity, IBuildingModel buildingModel) : base(entity)
        {
            // GetColoredTitle reads ElementInfo, which the base constructor sets before this body
            // runs. The same ElementInfo is also handed to the tooltip entry.
            var tooltipInfo = new TooltipInfo(GetColoredTitle(LocalizationDataManager.Translate(buildingModel.TitleTranslation)),
                GetTooltipInfo(entity, buildingModel), false, ElementInfo);

            Tooltips = new [] { tooltipInfo };
        }
        
        private static string GetTooltipInfo(IAliveEntity entity, IBuildingModel buildingModel)
        {
            var infoBuilder = new StringBuilder();
            
            if (buildingModel.Type == BuildingType.Road)
            {
                infoBuilder.AppendLine(LocalizationDataManager.Translate("RoadDescription"));
            }
            else
            {
                // Example: CurrentHealth 40 and Health 100 give the translated label followed by
                // ": 40 / 100".
                infoBuilder.AppendLine(
                    $"{LocalizationDataManager.Translate("Health")}: {entity.CurrentHealth} / {entity.Health}");
            }
            
            
            return infoBuilder.ToString();
        }
    }
}
