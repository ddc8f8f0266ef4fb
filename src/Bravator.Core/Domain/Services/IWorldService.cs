/*
 * Gives access to the current World instance.
 */
namespace Bravator.Core.Domain.Services
{
    public interface IWorldService
    {
        World World { get; }
    }
}
