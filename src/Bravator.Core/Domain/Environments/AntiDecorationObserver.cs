/*
 * Tracks the cells that buildings mark as off-limits for decoration. It subscribes to the mission
 * messenger's building-added event and counts how many buildings claim each cell. It announces a
 * cell only when the cell's first claim arrives. CanBeDecorated answers true for any cell that no
 * building has claimed.
 */
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;

namespace Bravator.Core.Domain.Environments
{
    public class AntiDecorationObserver : IAntiDecorationObserver
    {
        private readonly Dictionary<Cell, int> _cells = new Dictionary<Cell, int>();
        private readonly MissionMessenger _messenger;

        public AntiDecorationObserver(MissionMessenger messenger)
        {
            _messenger = messenger;
            messenger.OnBuildingAdded += (_, e) => Add(e.Building);
        }

        public bool CanBeDecorated(Cell cell)
        {
            return !_cells.ContainsKey(cell);
        }

        public void Add(IBuilding building)
        {
            // Buildings without anti-decoration cells are ignored, so they add no claims.
            if (building.AntiDecorationCells == null)
            {
                return;
            }
            foreach (var cell in building.AntiDecorationCells)
            {
                _cells.TryGetValue(cell, out var count);
                // Reference counting: a cell claimed by two buildings holds 2, and the added event
                // fires only on the step from 0 to 1.
                _cells[cell] = count + 1;
                if (count == 0)
                {
                    _messenger.AntiDecorationAddedEventHandler.Invoke(new AntiDecorationAddedEventArgs(cell));
                }
            }
        }
    }
}
