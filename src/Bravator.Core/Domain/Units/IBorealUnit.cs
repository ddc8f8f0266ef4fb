/*
 * Contract for a boreal unit. It combines the unit, state, moving-entity and disposable-consumer
 * contracts with read-only data: a building id, progression, equipped potions, current target and
 * a skin-change event.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Units
{
    public interface IBorealUnit : IUnit, IEntityWithStates, IMovingEntity, IDisposableConsumer
    {
        Guid BorealBuildingId { get; }
        string UnitName { get; }
        int Experience { get; }
        int CollectedSouls { get; }
        string WeaponCode { get; }
        IReadOnlyList<BorealHealPotion> EquippedHealPotions { get; }
        float SecondsToCollectTreasure { get; }
        ITarget Target { get; }
        TargetType TargetType { get; }
        event EventHandler<SkinChangedEventArgs> OnSkinChanged;
    }
}
