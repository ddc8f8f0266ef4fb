/*
 * Lets a mission card be dropped on an object that can trade cards, such as one that offers gold.
 * The drop object decides whether the trade is allowed and handles the hover feedback. Drop passes
 * the entity it reports to the main controller's TradeCard.
 */
using Bravator.Core.Domain.Cards;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs.Interfaces.DropObjects;

namespace SceneMain.DragDrop.DropProcessors
{
    public class TradeCardDropProcessor : ITargetDropProcessor
    {
        private readonly Bravator.Core.Domain.MissionCard _missionCard;
        private readonly ITradeCardDropObject _dropObject;

        public int HitId { get; }
        public CursorState HoverCursorState => CursorState.Gold;

        public TradeCardDropProcessor(Bravator.Core.Domain.MissionCard missionCard, ITradeCardDropObject dropObject, int hitId)
        {
            HitId = hitId;
            _missionCard = missionCard;
            _dropObject = dropObject;
        }

        public bool CanDrop()
        {
            // The decision rests entirely on the drop object for this card.
            return _dropObject.CanTradeCard(_missionCard);
        }

        public bool CanHover()
        {
            return false;
        }

        public DropResult Drop()
        {
           // The trade goes to the entity returned by the drop object, not to the card.
           MainController.Instance.TradeCard(_dropObject.GetEntityCanTradeCard());       

            return new DropResult(true, _dropObject.Location);
        }

        public void HoverIn()
        {
            // Hover feedback is delegated to the drop object; HoverOut undoes it the same way.
            _dropObject.TradeCardHoverIn();
        }

        public void HoverOut()
        {
            _dropObject.TradeCardHoverOut();
        }
    }
}
