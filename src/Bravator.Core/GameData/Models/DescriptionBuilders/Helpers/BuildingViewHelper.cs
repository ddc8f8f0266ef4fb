using Bravator.Core.GameData.Interfaces;
using Bravator.Core.LocalizationData;

namespace Bravator.Core.GameData.Models.DescriptionBuilders.Helpers
{
    public static class BuildingViewHelper
    {
        public const string HolidayPowerTranslation = "HolidayPower";

        public static bool TryGetHolidayPower(IBuildingModel buildingModel, out string holidayPower)
        {
            if (buildingModel == null || !buildingModel.IsHoliday)
            {
                holidayPower = null;
                return false;
            }

            holidayPower = LocalizationDataManager.Translate(HolidayPowerTranslation);
            return true;
        }
    }
}
