/*
 * Combines unit, state, movement, fog and disposable-consumer contracts, and narrows CurrentState
 * to the default bravator state codes.
 */
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Units.DefaultBravator;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IBaseBravatorUnit : IUnit, IEntityWithStates, IMovingEntity, IDisposableConsumer, IFoggedEntity
    {
        new IState<DefaultBravatorUnitStateCode> CurrentState { get; }
        bool AvoidAoe { get; }
    }
}
