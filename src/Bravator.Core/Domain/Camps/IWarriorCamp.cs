/*
 * Camp contract combining movement, runes, prefab names, squad and units, with events for dictate
 * and model changes; Camp and IllusionaryCamp implement it.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Camps
{
    public interface IWarriorCamp : ICamp, IEntityWithRunes, IMovableCamp
    {
        string Prefab { get; }
        string DictateFlagpolePrefab { get; }
        bool CanMove { get; }
        ISquad Squad { get; }
        IReadOnlyList<IUnit> Units { get; }
        event Action OnDictateChanged;
        event EventHandler OnModelChanged;
    }
}
