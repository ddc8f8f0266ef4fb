/*
 * A camp that can list where it may move and at what price.
 */
namespace Bravator.Core.Domain.Camps
{
    public interface IMovableCamp : ICamp
    {
        CampMoveLocation[] GetMoveLocations();
    }
}
