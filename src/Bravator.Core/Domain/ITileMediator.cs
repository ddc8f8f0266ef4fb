/*
 * Receives notifications when a tile's neutral flag changes.
 */
namespace Bravator.Core.Domain
{
    public interface ITileMediator
    {
        void IsNeutralChanged(bool isNeutral);
    }
}
