/*
 * Looks up the damage multiplier for a given attacker element, attacker level and defender element
 * in a nested table, and falls back to 100 when no entry exists.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class ElementPowersModel
    {
        public Dictionary<ElementCode, Dictionary<ElementCode, int[]>> Powers { get; set; }

        public const int NeutralDamageMultiplier = 100;

        public int GetDamageMultiplier(ElementCode attackerElementCode, int attackerLevel, ElementCode defenderElementCode)
        {
            if (Powers == null
                || !Powers.TryGetValue(attackerElementCode, out var defenders)
                || !defenders.TryGetValue(defenderElementCode, out var multipliers)
                || multipliers == null
                || multipliers.Length == 0)
            {
                return NeutralDamageMultiplier;
            }

            // Clamps the level into 1..Length before turning it into an index, so with three
            // multipliers, level 0 reads index 0 and level 5 reads index 2.
            var index = Math.Min(Math.Max(attackerLevel, 1), multipliers.Length) - 1;
            return multipliers[index];
        }
    }
}
