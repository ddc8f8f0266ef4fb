/*
 * Describes a heal whose source and amount come from the constructor, while its type is always
 * LongDistance, its element null and its area range zero.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.HealInfos
{
    public class VampireHealInfo : IHealInfo
    {
        public VampireHealInfo(IAttackTarget healSource, float heal)
        {
            HealSource = healSource;
            Heal = heal;
        }

        public IAttackTarget HealSource { get; }
        public float Heal { get; }
        public HealType HealType => HealType.LongDistance;
        public Element Element => null;
        public float AoeRange => 0f;
    }
}
