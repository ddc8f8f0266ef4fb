/*
 * Drop processor that places a rune from a PutRuneToThePlace card onto the object under the
 * cursor, then plays the card at that object's location.
 */
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs.Interfaces.DropObjects;

namespace SceneMain.DragDrop.DropProcessors
{
    public class AddRuneDropProcessor : ITargetDropProcessor
    {
        private readonly MissionCard _missionCard;
        private readonly IAddRuneDropObject _dropObject;

        public int HitId { get; }

        public CursorState HoverCursorState => CursorState.Magic;


        public AddRuneDropProcessor(MissionCard missionCard, IAddRuneDropObject dropObject, int hitId)
        {
            HitId = hitId;
            _missionCard = missionCard;
            _dropObject = dropObject;
        }

        public bool CanDrop()
        {
            // Both the card type and the target's own rule for the card's RuneCode must allow the
            // drop.
            return _missionCard.CardData.CardType == CardType.PutRuneToThePlace && _dropObject.CanAddRune(_missionCard.CardData.RuneCode);
        }

        public bool CanHover()
        {
            // Because this is always false, the factory never keeps this processor as a hover-only
            // fallback; it is used only when it can drop.
            return false;
        }

        public DropResult Drop()
        {
            // The rune is added to the target before the card is played at its location, and the
            // result always reports the card as playable.
            _dropObject.AddRune(_missionCard.CardData.RuneCode);
            MainController.Instance.PlayCard(_dropObject.Location);
            return new DropResult(true, _dropObject.Location);
        }

        public void HoverIn()
        {
            _dropObject.AddRuneHoverIn();
        }

        public void HoverOut()
        {
            _dropObject.AddRuneHoverOut();
        }
    }
}
