/*
 * Produces the translated holiday power label for a building or a card and returns false with no
 * label when the holiday rule does not apply. The card overload delegates to the building
 * overload, passing the card's spawn-object building.
 */
using Bravator.Core.Domain.Cards;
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

        /// <summary>
        /// Needs a card flag and also a holiday spawn building; when either check fails, the ref
        /// value keeps whatever the caller passed in.
        /// </summary>
        public static bool TryGetHolidayPower(ICardData cardData, ref string holidayPower)
        {
            if (cardData == null || !(cardData.HasHolidayPower || cardData.IsHoliday)
                || !TryGetHolidayPower(cardData.SpawnObjectBuildingModel, out var power))
            {
                return false;
            }

            holidayPower = power;
            return true;
        }
    }
}
