/*
 * Name and experience attached to a campaign card's boreal unit.
 */
namespace Bravator.Core.Domain.Camps.Data
{
    public class CampaignBorealUnitData
    {
        public string Name { get; set; }
        public int Experience { get; set; }
    }
}
