/*
 * Lets a curse card whose spawn object is units be dropped on a location to spawn those units.
 * Drop spawns the card's unit model the given number of times and then plays the card at that
 * location. There is no hover preview.
 */
using Bravator.Core;
using Bravator.Core.Domain.Cards;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs.Interfaces.DropObjects;

namespace SceneMain.DragDrop.DropProcessors
{
    public class SpawnUnitsDropProcessor : ITargetDropProcessor
    {
        private readonly ICardData _cardData;
        private readonly ISpawnUnitsDropObject _dropObject;

        public int HitId { get; }
        /// <summary>
        /// Shows the curse cursor only for curse cards.
        /// </summary>
        public CursorState HoverCursorState => _cardData.IsCurse ? CursorState.Curse : CursorState.Default;

        public SpawnUnitsDropProcessor(Bravator.Core.Domain.MissionCard missionCard, ISpawnUnitsDropObject dropObject, int hitId)
        {
            HitId = hitId;
            _cardData = missionCard.CardData;
            _dropObject = dropObject;
        }

        public bool CanDrop()
        {
            // Non-curse cards are never accepted here, even when their spawn object is units.
            return _cardData.IsCurse &&
                   _cardData.CardSpawnObject == CardSpawnObject.Units &&
                   _dropObject.CanSpawnUnits(_cardData);
        }

        public bool CanHover()
        {
            return false;
        }

        public DropResult Drop()
        {
            // Spawns SpawnObjectCount units of SpawnObjectUnitModel at the drop location.
            Core.MissionEnvironment.BravatorService.SpawnOnCurse(_cardData.SpawnObjectUnitModel, _cardData.SpawnObjectCount, _dropObject.Location);

            // Uses PlayCard with the location, unlike the other spawn processors, which call
            // OnCardPlayed.
            MainController.Instance.PlayCard(_dropObject.Location);

            return new DropResult(true, _dropObject.Location);
        }

        public void HoverIn()
        {
        }

        public void HoverOut()
        {
        }
    }
}
