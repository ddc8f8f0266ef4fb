/*
 * Exposes the time an entity needs before it is restored.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IRestorable
    {
        float TimeToRestore { get; }
    }
}
