/*
 * Unit mediator extended with callbacks for target change, souls count and level up.
 */
namespace Bravator.Core.Domain.Interfaces.Mediators
{
    public interface IBorealUnitEventsMediator : IUnitEventsMediator
    {
        void OnTargetChanged();
        void SoulsCountAdded(int count);
        void LevelUp();
    }
}
