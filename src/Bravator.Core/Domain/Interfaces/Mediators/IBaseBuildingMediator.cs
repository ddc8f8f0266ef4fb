/*
 * Building callbacks on top of the entity mediator: model and state changes (given the previous
 * BuildingState), flag carrying and trade plugin activation.
 */
using Bravator.Core.Domain.Enums;

namespace Bravator.Core.Domain.Interfaces.Mediators
{
    public interface IBaseBuildingMediator : IBaseEntityEventsMediator
    {
        void OnModelChanged();
        void OnBuildingStateChanged(BuildingState oldState);
        void BecomeContractFlagCarrier();
        void TradePluginActivated();
    }
}
