/*
 * Building with a grid location, a model, a state, tags and anti-decoration cells.
 */
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces.Mediators;
using Bravator.Core.GameData.Interfaces;
using UnityEngine;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IBuilding : IEntity, IAliveEntity, IEntityWithAttributes, ITileEntityWithObstacle
    {
        Point Location { get; }
        /// <summary>
        /// Id and Position are redeclared with new, so an implementation can give separate values
        /// through each interface.
        /// </summary>
        new Guid Id { get; }
        new Vector2 Position { get; }
        IBuildingModel BuildingModel { get; }
        BuildingState CurrentBuildingState { get; }
        Cell[] AntiDecorationCells { get; }
        string[] Tags { get; }
        void SetEventsMediator(IBaseEntityEventsMediator mediator);
    }
}
