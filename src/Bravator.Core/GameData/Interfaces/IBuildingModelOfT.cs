/*
 * Adds a typed Code to IBuildingModel; the out modifier makes it covariant in TCode.
 */
namespace Bravator.Core.GameData.Interfaces
{
    public interface IBuildingModel<out TCode> : IBuildingModel
    {
        TCode Code { get; }
    }
}
