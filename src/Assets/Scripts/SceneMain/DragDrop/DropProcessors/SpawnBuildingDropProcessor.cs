/*
 * Lets a mission card that carries a building model be dropped on a tile to spawn that building.
 * While hovering, it builds a preview tile building and shows it as a draft with an area
 * highlight. For holiday models it also marks the holiday building already on the same nomad land,
 * and HoverOut clears all of this. Drop removes the drafts and submits a
 * PlaySpawnBuildingCardTransaction with a newly generated tile building, then reports the played
 * card to the main controller.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Extensions;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Transactions;
using Bravator.Core.Domain.Transactions.Cards;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Interfaces;
using SceneMain.Prefabs.Buildings;
using SceneMain.Prefabs.Interfaces.DropObjects;

namespace SceneMain.DragDrop.DropProcessors
{
    public class SpawnBuildingDropProcessor : ITargetDropProcessor
    {
        private readonly Bravator.Core.Domain.MissionCard _missionCard;
        private readonly ISpawnBuildingDropObject _dropObject;

        /// <summary>
        /// Holds the holiday building marked by the last HoverIn so HoverOut can switch its area
        /// effect off; nothing resets it to null afterwards.
        /// </summary>
        private ISelectableBuildingPrefab _anotherHolidayBuilding;
        private readonly IBuildingModel<string> _spawnBuildingModel;

        public int HitId { get; }
        public CursorState HoverCursorState => CursorState.Hammer;

        public SpawnBuildingDropProcessor(Bravator.Core.Domain.MissionCard missionCard,
                                          ISpawnBuildingDropObject dropObject,
                                          int hitId)
        {
            HitId = hitId;
            _missionCard = missionCard;
            _dropObject = dropObject;
            // Read once at construction and may be null, which CanDrop checks before any other
            // member uses it.
            _spawnBuildingModel = _missionCard.CardData.SpawnObjectBuildingModel;
        }

        public bool CanDrop()
        {
            // Needs both a building model on the card and a drop object that reports it can take a
            // building.
            return _spawnBuildingModel != null && _dropObject.CanSpawnBuilding();
        }

        public bool CanHover()
        {
            return false;
        }

        public DropResult Drop()
        {
            // Removes the hover preview before the real building is committed.
            MainController.Instance.BuildingController.HideDrafts();

            var point = _dropObject.Tile.Location;
            // Generates a new tile building instead of reusing the one made for the hover draft.
            var tileBuilding = CreateTileBuilding(point);

            var ctx = new TransactionContext(_missionCard);
            Core.MissionEnvironment.TransactionService.Process(
                new PlaySpawnBuildingCardTransaction(_missionCard, tileBuilding, _dropObject.Location), ctx);
            MainController.Instance.OnCardPlayed();

            return new DropResult(true, _dropObject.Location);
        }

        public void HoverIn()
        {
            var point = _dropObject.Tile.Location;
            var tileBuilding = CreateTileBuilding(point);

            _ = MainController.Instance.BuildingController.CreateBuildingDraft(point, tileBuilding);
            HighlightController.Instance.HighlightBuildingAreaEffect(point, _spawnBuildingModel);

            // Runs only for holiday models, and only when the point lies on a nomad land that
            // already holds a holiday building.
            if (_spawnBuildingModel.IsHoliday
                && Core.MissionEnvironment.NomadLandService.TryGetNomadLandByLocation(point, out var location)
                && location.HolidayBuilding != null)
            {
                var buildingPrefab = MainController.Instance.BuildingController.Buildings[location.HolidayBuilding.Id];
                _anotherHolidayBuilding = buildingPrefab;

                // If the existing holiday building is on this same tile, it gets a transparent
                // overlay; if it is elsewhere on the land, it gets the BuildingToDestroy overlay
                // colour.
                if (buildingPrefab.Building.Location == point)
                {
                    buildingPrefab.TurnAreaEffectOn(UiConstants.Colours.Overlay.Transparent);
                }
                else
                {
                    buildingPrefab.TurnAreaEffectOn(UiConstants.Colours.Overlay.BuildingToDestroy);
                }
            }
        }

        public void HoverOut()
        {
            MainController.Instance.BuildingController.HideDrafts();
            HighlightController.Instance.Clear();
            _anotherHolidayBuilding?.TurnAreaEffectOff();
        }

        private Bravator.Core.Domain.TileBuilding CreateTileBuilding(Point location)
        {
            // Asks the model to build the tile building for this location using the mission data
            // manager; Drop and HoverIn both go through here.
            var tileBuilding = _spawnBuildingModel.GenerateTileBuildingToSummon(location, Core.MissionEnvironment.MissionDataManager);
            return tileBuilding;
        }
    }
}
