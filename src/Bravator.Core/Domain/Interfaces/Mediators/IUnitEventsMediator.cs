/*
 * Unit callbacks on top of the entity mediator: collider status, location changes, healing another
 * target, contract flag handling, and showing or removing visual effects and prefabs.
 */
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Interfaces.Mediators
{
    public interface IUnitEventsMediator : IBaseEntityEventsMediator
    {
        void OnObstacleColliderStatusChanged(bool colliderIsActive);
        void OnDynamicColliderStatusChanged(bool colliderIsActive);
        void OnLocationChanged(Point location);
        void OnDoctor(IHealInfo healInfo, IHealTarget target);
        void BecomeContractFlagCarrier();
        void RemoveContractFlag();
        void TryDrawEffect(string effectPrefab);
        void HideEffect(string effectPrefab);
        void RemovePrefab();
        void RemovePrefab2D();
    }
}
