/*
 * Announces a placed Tile under MissionEvent.TileAdded, together with the tile buildings created
 * with it. The read-only list is stored as passed, so it may be empty.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class TileAddedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.TileAdded;

        public Tile Tile { get; }
        public IReadOnlyList<ITileBuilding> NewBuildings { get; }

        public TileAddedEventArgs(Tile tile, IReadOnlyList<ITileBuilding> newBuildings)
        {
            Tile = tile;
            NewBuildings = newBuildings;
        }
    }
}
