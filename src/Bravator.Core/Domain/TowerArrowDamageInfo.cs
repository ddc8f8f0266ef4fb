/*
 * Copies the tower's bullet code, attack range and rate when constructed, while damage type and
 * element go to the base class.
 */
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace Bravator.Core.Domain
{
    // A tower's shot: its damage, and the arrow that its view sends to the target.
    public class TowerArrowDamageInfo : DamageInfo, IArrowDamageInfo
    {
        public TowerArrowDamageInfo(Tower source, float damage, Vector2 aimPosition)
            : base(source, damage, source.DamageType, source.Element, 0f, aimPosition)
        {
            BulletCode = source.TowerModel.BulletCode;
            AttackRange = source.GetAttributeValue<float>(AttributeEnum.AttackRange);
            // Rate per minute is the attack-speed attribute times 60, so a value of 1.5 gives 90.
            AttackRpm = source.GetAttributeValue<float>(AttributeEnum.AttackSpeed) * 60f;
        }

        public string BulletCode { get; }
        /// <summary>
        /// Speed and accuracy are the ArrowDamageInfo defaults, and the shot is never
        /// area-of-effect.
        /// </summary>
        public float ArrowSpeed => ArrowDamageInfo<BaseUnit>.DefaultArrowSpeed;
        public float ArrowAccuracy => ArrowDamageInfo<BaseUnit>.DefaultArrowAccuracy;
        public bool IsAoe => false;
        public float AttackRange { get; }
        public float AttackRpm { get; }
    }
}
