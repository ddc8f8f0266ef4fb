/*
 * Lets a creature card whose spawn object is a camp be dropped on a location to place a camp.
 * HoverIn shows a camp draft: it creates the draft on the first hover, then reuses it, moving and
 * highlighting it. HoverOut hides the draft. Drop hides it, processes a PlayCampCardTransaction
 * and reports the played card.
 */
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Transactions;
using Bravator.Core.Domain.Transactions.Cards;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs;
using SceneMain.Prefabs.Interfaces.DropObjects;

namespace SceneMain.DragDrop.DropProcessors
{
    public class SpawnCampDropProcessor : ITargetDropProcessor
    {
        private readonly ICardData _cardData;
        private readonly Bravator.Core.Domain.MissionCard _missionCard;
        private readonly ISpawnCampDropObject _dropObject;
        /// <summary>
        /// Created lazily by the first HoverIn and kept for later hovers.
        /// </summary>
        private CampDraftPrefab _campDraft;

        public int HitId { get; }
        public CursorState HoverCursorState => CursorState.Hammer;

        public SpawnCampDropProcessor(Bravator.Core.Domain.MissionCard missionCard, ISpawnCampDropObject dropObject, int hitId)
        {
            HitId = hitId;
            _cardData = missionCard.CardData;
            _missionCard = missionCard;
            _dropObject = dropObject;
        }

        public bool CanDrop()
        {
            // All three must hold: creature type, camp spawn object, and the drop object accepting
            // this card data.
            return _cardData.CardType == CardType.Creature &&
                   _cardData.CardSpawnObject == CardSpawnObject.Camp &&
                   _dropObject.CanSpawnCamp(_cardData);
        }

        public bool CanHover()
        {
            return false;
        }

        public DropResult Drop()
        {
            // Relies on HoverIn having run first, since _campDraft is only assigned there.
            _campDraft.gameObject.SetActive(false);
            Core.MissionEnvironment.TransactionService.Process(
                new PlayCampCardTransaction(_missionCard, _dropObject.Location)
            );
            MainController.Instance.OnCardPlayed();

            return new DropResult(true, _dropObject.Location);
        }

        public void HoverIn()
        {
            if (_campDraft == null)
            {
                // The first hover creates the draft already at the drop location, so only later
                // hovers need repositioning.
                _campDraft = MainController.Instance.CampsContainer.CreateAndInitDraft(_cardData, _dropObject.Location);
            }
            else
            {
                _campDraft.HighlightDraftOn();        
                // Moves the reused draft to the map point of the current drop location.
                _campDraft.transform.position = Utils.Map2DHelper.ConvertToMapPoint(_dropObject.Location);
            }

            _campDraft.gameObject.SetActive(true);
        }

        public void HoverOut()
        {
            // Turns the highlight off before hiding, so the next reuse starts unhighlighted until
            // HighlightDraftOn.
            _campDraft.HighlightDraftOff();
            _campDraft.gameObject.SetActive(false);
        }
    }
}
