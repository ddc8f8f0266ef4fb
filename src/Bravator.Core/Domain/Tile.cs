/*
 * A board cell that starts neutral, with no model or sides. Settle sets the model and rotation,
 * and either explicit sides or the model's sides rotated by the rotation.
 */
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain
{
    public class Tile
    {
        private ITileMediator _mediator;

        public Tile(Point location)
        {
            Location = location;
        }

        public Point Location { get; }
        public TileModel Model { get; private set; }
        public Rotation Rotation { get; private set; }
        public bool IsLocked { get; set; }
        /// <summary>
        /// Only a settled tile whose model lists no buildings allows topping; a tile settled with a
        /// null model also qualifies.
        /// </summary>
        public bool ToppingAllowed => !IsNeutral && (Model?.Buildings == null || Model.Buildings.Count == 0);
        public bool IsNeutral { get; private set; } = true;
        public GroundType[] Sides { get; private set; }
        public bool HasNomadLandSides => Sides != null && Sides.Any(x => x == GroundType.Nomad || x == GroundType.NomadLand);

        /// <summary>
        /// Falls back to Field when the tile has no sides or the array is too short for the
        /// direction.
        /// </summary>
        public GroundType GetSide(Direction direction)
        {
            var sides = Sides;
            return sides == null || sides.Length <= (int)direction ? GroundType.Field : sides[(int)direction];
        }

        public void SetMediator(ITileMediator mediator)
        {
            _mediator = mediator;
        }

        /// <summary>
        /// Only the first settle clears IsNeutral and notifies the mediator, if one is set; later
        /// settles just replace model, rotation and sides.
        /// </summary>
        public void Settle(TileModel model, Rotation rotation, GroundType[] sides = null)
        {
            Model = model;
            Rotation = rotation;
            Sides = sides ?? model?.Sides?.RotateSides((int)rotation);
            if (IsNeutral)
            {
                IsNeutral = false;
                _mediator?.IsNeutralChanged(false);
            }
        }
    }
}
