/*
 * Drop processor for ReplaceTowers cards. The object under the cursor checks and performs
 * replacing all its towers with the card's spawn object, and the card is then played at that
 * object's location.
 */
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs.Interfaces.DropObjects;

namespace SceneMain.DragDrop.DropProcessors
{
    public class ReplaceAllTowersDropProcessor : ITargetDropProcessor
    {
        private readonly ICardData _cardData;
        private readonly IReplaceAllTowersDropObject _dropObject;

        public int HitId { get; }

        public CursorState HoverCursorState => CursorState.Hammer;


        public ReplaceAllTowersDropProcessor(MissionCard missionCard, IReplaceAllTowersDropObject dropObject, int hitId)
        {
            HitId = hitId;
            _cardData = missionCard.CardData;
            _dropObject = dropObject;
        }

        public bool CanDrop()
        {
            // Requires the ReplaceTowers card type and the target's own rule for the card's
            // SpawnObjectCode.
            return _cardData.CardType == CardType.ReplaceTowers && _dropObject.CanReplaceAllTowers(_cardData.SpawnObjectCode);
        }

        public bool CanHover()
        {
            // Always false, so this processor is never kept as a hover-only fallback.
            return false;
        }

        public DropResult Drop()
        {
            // Replacement happens before PlayCard, and the result always reports the card as
            // playable.
            _dropObject.ReplaceAllTowers(_cardData.SpawnObjectCode);
            MainController.Instance.PlayCard(_dropObject.Location);
            return new DropResult(true, _dropObject.Location);
        }

        public void HoverIn()
        {
            // Hover in receives the spawn object code, while hover out takes no arguments.
            _dropObject.ReplaceAllTowersHoverIn(_cardData.SpawnObjectCode);
        }

        public void HoverOut()
        {
            _dropObject.ReplaceAllTowersHoverOut();
        }
    }
}
