/*
 * Callbacks an entity makes on lifecycle changes: reveal, restore, resurrection, destruction,
 * healing and disposal.
 */
namespace Bravator.Core.Domain.Interfaces.Mediators
{
    public interface IBaseEntityEventsMediator
    {
        void OnRevealed();
        void OnRestored();
        void OnResurrected();
        void OnDestroyed();
        void OnForceDestroyed();
        void OnHealed();
        void OnDisposed();
    }
}
