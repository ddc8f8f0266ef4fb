/*
 * Info panel data for a unit. When the unit is an attack wonder target, its wonder supplies the
 * title, description and participant slots; otherwise the unit's own Title is used and a null
 * wonder is passed to both helpers.
 */
using System;
using Bravator.Core;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.LocalizationData;
using SceneMain.Windows.ObjectInfo;

namespace SceneMain.ObjectInfos
{
    public class UnitObjectInfo : BaseObjectInfo
    {
        public override string Title { get; }

        public override string Description { get; }

        public override Tuple<string, string>[] OtherStats => null;


        public UnitObjectInfo(IUnit unit) : base(unit, participantSlotInfos: ObjectInfoHelper.GetParticipantSlotInfos(unit, (unit as IAttackWonderTarget)?.AttackWonder))
        {
            var attackWonderTarget = unit is IAttackWonderTarget target ? target : null;
            Title = attackWonderTarget != null ? LocalizationDataManager.Translate(attackWonderTarget.AttackWonder.TitleTranslation) : unit.Title;
            Description = ObjectInfoHelper.GetExpandedDescription(unit.GetContract(), attackWonderTarget?.AttackWonder);
        }
    }
}
