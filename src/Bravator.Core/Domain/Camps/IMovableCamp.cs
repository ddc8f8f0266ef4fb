using Bravator.Core.Common;

namespace Bravator.Core.Domain.Camps
{
    public interface IMovableCamp
    {
        Point Location { get; }
        CampMoveLocation[] GetMoveLocations();
    }
}
