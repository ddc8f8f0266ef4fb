/*
 * Anything advanced by elapsed time on each update through Tick.
 */
namespace Bravator.Core.Domain.Services
{
    public interface ITickable
    {
        void Tick(float deltaTime);
    }
}
