/*
 * Declares warrior unit data that adds no members to BaseUnitModel.
 */
namespace Bravator.Core.GameData.Models
{
    public class WarriorModel : BaseUnitModel
    {

    }
}
