/*
 * Unit contract that joins the attack, heal, alive, perk, attribute and contract-target roles. It
 * adds a grid Point location, defence values, buff and shield events, and hooks to attach an
 * events mediator and to push world positions.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.Buffs;
using Bravator.Core.Domain.Contracts;
using Bravator.Core.Domain.Interfaces.Mediators;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IUnit : IEntity, IAttackTarget, IHealTarget, IAliveEntity, IEntityWithPerks, IEntityWithAttributes, IContractTarget
    {
        /// <summary>
        /// Declared with new, which hides any same-named base member, so access through IUnit is
        /// not ambiguous.
        /// </summary>
        new Guid Id { get; }
        Point Location { get; }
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
        IContract GetContract();
        void SetEventsMediator(IUnitEventsMediator eventsMediator);
        void UpdatePosition(Vector3 worldPosition);
    }
}
