/*
 * Building mediator with tower callbacks for strikes on a target, blocked attacks and element
 * changes.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Interfaces.Mediators
{
    public interface ITowerEventMediator : IBaseBuildingMediator
    {
        void OnStrike(IAttackTarget attackTarget, IArrowDamageInfo damageInfo);
        void OnAttackBlocked();
        void ElementChanged(ElementCode elementCode);
    }
}
