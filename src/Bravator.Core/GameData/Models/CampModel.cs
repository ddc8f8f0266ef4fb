/*
 * Data record for a camp, holding its code, a draft image and a unit model.
 */
namespace Bravator.Core.GameData.Models
{
    public class CampModel
    {
        public string Code { get; set; }
        public string DraftImage { get; set; }
        public BaseUnitModel UnitData { get; set; }
    }
}
