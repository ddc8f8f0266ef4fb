/*
 * Drop processor for Tile cards. The object under the cursor decides whether a tile can be placed
 * or only previewed, and it performs the placement itself.
 */
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs.Interfaces.DropObjects;

namespace SceneMain.DragDrop.DropProcessors
{
    public class AddTileDropProcessor : ITargetDropProcessor
    {
        private readonly MissionCard _missionCard;
        private readonly IAddTileDropObject _dropObject;

        public int HitId { get; }

        public CursorState HoverCursorState => CursorState.Hammer;


        public AddTileDropProcessor(MissionCard missionCard, IAddTileDropObject dropObject, int hitId)
        {
            HitId = hitId;
            _missionCard = missionCard;
            _dropObject = dropObject;
        }

        public bool CanDrop()
        {
            return _missionCard.CardData.CardType == CardType.Tile && _dropObject.CanAddTile(_missionCard.CardData.Code);
        }

        public bool CanHover()
        {
            // This can return true while CanDrop is false, which lets the factory fall back to
            // this processor for hover feedback only.
            return _missionCard.CardData.CardType == CardType.Tile && _dropObject.CanHoverTile();
        }

        public DropResult Drop()
        {
            // Unlike the rune and tower processors, this one does not call PlayCard itself. The
            // drop object reports through canPlayCard whether the card may be played, and that
            // flag is passed on in the result.
            _dropObject.AddTile(_missionCard, out bool canPlayCard);

            // CursorController.Instance may be null, so the reset to the default cursor is
            // guarded.
            if (CursorController.Instance != null)
            {
                CursorController.Instance.TryChangeState(CursorState.Default);
            }

            return new DropResult(canPlayCard, _dropObject.Location);
        }

        public void HoverIn()
        {
            _dropObject.AddTileHoverIn(_missionCard);
        }

        public void HoverOut()
        {
            _dropObject.AddTileHoverOut();
        }
    }
}
