/*
 * Reports whether a daze is currently active.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IDazedEntity
    {
        bool DazeIsActive { get; }
    }
}
