/*
 * Untargeted drop processor for Adviser cards: it ignores where the card is dropped, and dropping
 * plays the card with no location, target or preselected cards.
 */
using JetBrains.Annotations;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.GameData.Enums;

namespace SceneMain.DragDrop.DropProcessors
{
    public class AdviserDropProcessor : IDropProcessor
    {
        private readonly ICardData _cardData;

        public AdviserDropProcessor([NotNull] MissionCard missionCard)
        {
            // Only the card data is kept, read once at construction.
            _cardData = missionCard.CardData;
        }


        public bool CanDrop()
        {
            // Besides answering, this switches the cursor to Magic for adviser cards, so calling
            // CanDrop has a visible effect.
            if (CursorController.Instance != null && _cardData.CardType == CardType.Adviser)
            {
                CursorController.Instance.TryChangeState(CursorState.Magic);
            }

            return _cardData.CardType == CardType.Adviser;
        }

        public bool CanHover()
        {
            return false;
        }

        public DropResult Drop()
        {
            if (CursorController.Instance != null)
            {
                CursorController.Instance.TryChangeState(CursorState.Default);
            }

            PlayCard();
            // No location is given, so the result's Location is null.
            return new DropResult(true);
        }


        private void PlayCard(System.Collections.Generic.HashSet<System.Guid> preselectedCards = null)
        {
            MainController.Instance.PlayCard(null, null, preselectedCards);
        }
    }
}
