using System;
using System.Collections.Generic;
using Bravator.Core.Domain.Buffs;
using Bravator.Core.Domain.Contracts;
using Bravator.Core.Domain.Interfaces.Mediators;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IUnit : IEntity, IAttackTarget, IHealTarget, IAliveEntity, IEntityWithPerks, IEntityWithAttributes
    {
        new Guid Id { get; }
        new bool IsOnPlayerSide { get; }
        BaseUnitModel Data { get; }
        string Title { get; }
        float Defence { get; }
        float AoeDefence { get; }
        bool HasShield { get; }
        bool ObstacleColliderIsActive { get; }
        event Action<IBuff> OnBuffAdded;
        event Action<IBuff> OnBuffRemoved;
        event ShieldRemovedEventHandler OnShieldRemoved;
        ISquad Squad { get; }
        IContract GetContract();
        void SetEventsMediator(IUnitEventsMediator eventsMediator);
        void UpdatePosition(Vector3 worldPosition);
    }
}
