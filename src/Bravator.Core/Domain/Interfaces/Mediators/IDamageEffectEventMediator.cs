/*
 * Callbacks for a damage effect ending and for its disposal.
 */
namespace Bravator.Core.Domain.Interfaces.Mediators
{
    public interface IDamageEffectEventMediator
    {
        void EffectEnded();
        void OnDisposed();
    }
}
