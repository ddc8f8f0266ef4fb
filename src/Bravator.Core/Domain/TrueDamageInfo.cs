/*
 * Wraps a bare damage amount as Missile damage, with the other base arguments null or zero.
 */
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace Bravator.Core.Domain
{
    public class TrueDamageInfo : DamageInfo
    {
        public TrueDamageInfo(int damage) : base(null, damage, DamageType.Missile, null, 0f, Vector2.zero)
        {
        }
    }
}
