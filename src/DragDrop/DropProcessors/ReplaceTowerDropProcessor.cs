/*
 * Drop processor for ReplaceTower cards. The object under the cursor checks and performs replacing
 * one tower with the card's spawn object, and the card is then played at that object's location.
 */
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs.Interfaces.DropObjects;

namespace SceneMain.DragDrop.DropProcessors
{
    public class ReplaceTowerDropProcessor : ITargetDropProcessor
    {
        private readonly ICardData _cardData;
        private readonly IReplaceTowerDropObject _dropObject;

        public int HitId { get; }

        public CursorState HoverCursorState => CursorState.Hammer;


        public ReplaceTowerDropProcessor(MissionCard missionCard, IReplaceTowerDropObject dropObject, int hitId)
        {
            HitId = hitId;
            _cardData = missionCard.CardData;
            _dropObject = dropObject;
        }

        public bool CanDrop()
        {
            // Requires the singular ReplaceTower card type, distinct from ReplaceTowers, and the
            // target's own rule for the SpawnObjectCode.
            return _cardData.CardType == CardType.ReplaceTower && _dropObject.CanReplaceTower(_cardData.SpawnObjectCode);
        }

        public bool CanHover()
        {
            return false;
        }

        public DropResult Drop()
        {
            // The tower is replaced before PlayCard runs, and the result always reports the card
            // as playable.
            _dropObject.ReplaceTower(_cardData.SpawnObjectCode);
            MainController.Instance.PlayCard(_dropObject.Location);
            return new DropResult(true, _dropObject.Location);
        }

        public void HoverIn()
        {
            // Hover in receives the spawn object code, while hover out takes no arguments.
            _dropObject.ReplaceTowerHoverIn(_cardData.SpawnObjectCode);
        }

        public void HoverOut()
        {
            _dropObject.ReplaceTowerHoverOut();
        }
    }
}
