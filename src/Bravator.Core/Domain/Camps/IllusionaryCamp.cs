/*
 * A camp that only has a title, prefab and location: it cannot move, holds no units, targets or
 * runes, and answers every attribute query with the type's default value while reporting each
 * attribute as default. Its lists start empty.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Camps
{
    public class IllusionaryCamp : BaseEntity, IWarriorCamp, IEntityWithPerks, ISquad
    {
        public IllusionaryCamp(string titleTranslation, string prefab, Point location)
        {
            TitleTranslation = titleTranslation;
            Prefab = prefab;
            Location = location;
        }

        public event Action OnDictateChanged;
        public event EventHandler OnModelChanged;

        public string TitleTranslation { get; }
        public string Prefab { get; }
        /// <summary>
        /// No dictate flagpole is shown, and CanMove is fixed at false to match the empty move
        /// list.
        /// </summary>
        public string DictateFlagpolePrefab => null;
        public bool CanMove => false;
        public ISquad Squad => this;
        public IReadOnlyList<IUnit> Units { get; } = new List<IUnit>();
        public IEnumerable<IAttackTarget> Aims { get; } = new List<IAttackTarget>();
        public List<Perk> Perks { get; } = new List<Perk>();
        public List<Perk> RunePerks { get; } = new List<Perk>();
        public int RuneSlotCount => 0;

        public CampMoveLocation[] GetMoveLocations()
        {
            return new CampMoveLocation[0];
        }

        /// <summary>
        /// With zero rune slots, adding a rune is always refused and AddRune does nothing.
        /// </summary>
        public bool CanAddRune(string runeCode)
        {
            return false;
        }

        public void AddRune(string runeCode)
        {
        }

        public T GetAttributeValue<T>(AttributeEnum code)
        {
            // default(T) gives 0 for numbers, false for bools and null for reference types.
            return default;
        }

        public T GetAttributeBasicValue<T>(AttributeEnum code)
        {
            return default;
        }

        public T GetAttributeCurrentValue<T>(AttributeEnum code)
        {
            return default;
        }

        public bool IsValueDefault(AttributeEnum code)
        {
            return true;
        }
    }
}
