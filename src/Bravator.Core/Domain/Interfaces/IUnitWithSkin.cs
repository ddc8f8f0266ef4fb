/*
 * Exposes the name of the skin a unit currently uses.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IUnitWithSkin
    {
        string CurrentSkinName { get; }
    }
}
