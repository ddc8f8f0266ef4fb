/*
 * Renders one map tile and drives it through a state machine covering empty, suitable, draft
 * previews, circle-platform previews and settled states, with sprites, frame and buttons redrawn
 * for each state. It is the drop target for tile, unit, building, camp, rune and spell cards, and
 * a raycast hover and click target. A tile card hover goes through AddTileHoverIn, which loads a
 * draft model and its allowed rotations, selects the location and moves the state through
 * SetState. SetState calls UpdateView and raises UI events on entering or leaving a draft state.
 * Confirming hands the tile to MainController through ConfirmInner. While a camp move is offered,
 * the tile listens to gold ticks to recolour its frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Global;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Camps;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Extensions;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain.Mediators;
using SceneMain.Messengers;
using SceneMain.Prefabs.Buildings;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs.Interfaces.DropObjects;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs
{
    public class TilePrefab : EntityPrefab, ILocalSelectable<Point>, IRayCastProvider, IAddTileDropObject, ISpawnUnitsDropObject, ISpawnBuildingDropObject,
        ISpawnCampDropObject, IIndicatorVictim, IRayCastHoverable, ICastTargetSpellDropObject, IAddRuneDropObject, IRaycastClickable
    {
        /// <summary>
        /// Draft tile model, set by AddTileHoverIn or CircleDraftOn; SetState nulls it whenever the
        /// state leaves the draft family.
        /// </summary>
        private TileModel _draftModel;

        /// <summary>
        /// Position in _draftSuitableRotations. It is reset to 0 whenever a new rotation array is
        /// assigned, and OnClick_Rotate wraps it.
        /// </summary>
        private int _draftRotationIndex;
        /// <summary>
        /// Must be non-null before any draft state is drawn, because UpdateView, DraftRotation and
        /// the blocked-location checks index into it.
        /// </summary>
        private Rotation[] _draftSuitableRotations;

        /// <summary>
        /// One-element fallback used when a card has no available rotations and for circle drafts;
        /// its single entry is the default Rotation value, and Length 1 keeps the rotate button
        /// hidden.
        /// </summary>
        private static readonly Rotation[] _nonSuitableDraftRotations = new Rotation[1];

        private string _settingsNeutralSpriteImage;
        private string _decorationSpriteImage;

        /// <summary>
        /// Added to Body only on the first InitInternal, so a repeated init does not stack
        /// colliders.
        /// </summary>
        private PolygonCollider2D _polygonCollider2D;

        private bool _showingSides;

        /// <summary>
        /// Non-null only while this tile is a camp-move destination. It makes the tile its own
        /// click and hover target and keeps the gold-tick subscription alive.
        /// </summary>
        private CampMoveLocation _campMoveLocation;

        private int _initialLayer;
        private State _currentState;

        [SerializeField]
        private TilePrefabButton _confirmButton;
        
        [SerializeField]
        private TilePrefabButton _rotateButton;

        public SpriteRenderer Image;
        public SpriteRenderer Suitable;
        public SpriteRenderer Decoration;

        public Tile Tile { get; private set; }

        public State CurrentState => _currentState;

        public TileModel DraftModel => _draftModel;
        public List<IBuildingPrefab> DraftPrefabs => _draftPrefabs;

        private List<IBuildingPrefab> _draftPrefabs = new();
        /// <summary>
        /// Throws if no rotations have been assigned yet, so read it only in a draft state.
        /// </summary>
        public Rotation DraftRotation => _draftSuitableRotations[_draftRotationIndex];
        public Point Guid { get; private set; }

        public Point Location => Guid;

        public Vector2 Position => Map2DHelper.ConvertToMapPoint(Location);

        public IGlobalSelectable SelectObject
        {
            get { return GetSelectableObject()?.SelectObject; }
        }
    
        /// <summary>
        /// The tile is clickable only in camp-move mode, where Click attempts the move.
        /// </summary>
        public IRaycastClickable ClickObject => _campMoveLocation == null ? null : this;

        /// <summary>
        /// In camp-move mode the tile hovers itself; otherwise the target is resolved from what
        /// lies on the location.
        /// </summary>
        public IRayCastHoverable HoverObject => _campMoveLocation == null ? GetHoverableObject() : this;

        public bool IsActive => true;

        public int SelectPriority => 0;

        public GameObject Body;

        private Sprite _nomadSprite;

        /// <summary>
        /// Looked up from the atlas on first access and cached for the prefab's lifetime.
        /// </summary>
        private Sprite NomadSprite
        {
            get
            {
                if (_nomadSprite == null)
                {
                    _nomadSprite = MainController.Instance.AtlasController.GetAtlas("Tile Body").GetSprite(ImageHelper.GetNomadSpriteName());
                }

                return _nomadSprite;
            }
        }

        private void Awake()
        {
            _initialLayer = Image.gameObject.layer;

        }

        /// <summary>
        /// Sets up a tile with no Tile model, whose state stays at the default Empty. The
        /// decoration shows only when a roll in 0–100 beats the setting: with the setting at 30, a
        /// roll of 45 shows it and a roll of 20 hides it.
        /// </summary>
        public void Init(Point location)
        {
            var random = UnityEngine.Random.Range(0f, 100f);
            Decoration.enabled = GameDataManager.Instance.Settings.BasicEmptyTilePercent < random;
            InitInternal(location);
            UpdateView();
        }

        /// <summary>
        /// Assigns _currentState directly instead of through SetState, so no draft in or out events
        /// fire during setup; neutral tiles start Empty and the rest start Settled.
        /// </summary>
        public void InitWithTile(Point location, Tile tile)
        {
            Tile = tile;
            tile.SetMediator(new TileMediator(this));
            InitInternal(location);
            _currentState = tile.IsNeutral ? State.Empty : State.Settled;
            UpdateView();
        }

        /// <summary>
        /// Shared setup: stores the map point, registers with the local select observer and
        /// resolves sprite names from the mission sub-biome.
        /// </summary>
        private void InitInternal(Point location)
        {
            Guid = location;
            MainController.Instance.TileController.LocalSelectObserver.Add(this);
            _settingsNeutralSpriteImage = ImageHelper.GetBasicSpriteName(Core.MissionEnvironment.MissionDataManager.Mission.SubBiome);
            _decorationSpriteImage = ImageHelper.GetDecorationSpriteName(Core.MissionEnvironment.MissionDataManager.Mission.SubBiome.Biome);

            if (_polygonCollider2D == null)
            {
                _polygonCollider2D = Body.AddComponent<PolygonCollider2D>();
            }
        }

        /// <summary>
        /// Goes through SetState so that leaving a draft state drops the draft model and raises
        /// TileDraftOutEventArgs.
        /// </summary>
        public void Settle(Tile tile)
        {
            Tile = tile;
            tile.SetMediator(new TileMediator(this));
            SetState(State.Settled);
        }

        /// <summary>
        /// Setting the current state again returns early with no redraw. The draft model is nulled
        /// before UpdateView so UpdateView sees draft prefabs with no model and hides them. Events
        /// fire after the redraw, so listeners see the new view.
        /// </summary>
        private void SetState(State newState)
        {
            if (_currentState == newState)
                return;

            if (IsDraftState(_currentState) && !IsDraftState(newState))
            {
                _draftModel = null;
            }
            
            var prev = _currentState;
            _currentState = newState;

            UpdateView();

            if (IsDraftState(_currentState) && !IsDraftState(prev))
            {
                UiMessenger.Invoke(new TileDraftInEventArgs(this));
            }
            else if (IsDraftState(prev) && !IsDraftState(_currentState))
            {
                UiMessenger.Invoke(new TileDraftOutEventArgs(this));
            }
        }

        /// <summary>
        /// Subscribes to gold ticks so the frame colour follows whether the camp can afford the
        /// move; TurnSuitableOff or OnDisable removes the subscription.
        /// </summary>
        public void TurnSuitableOnForCampMove(CampMoveLocation campMoveLocation)
        {
            _campMoveLocation = campMoveLocation;
            Core.MissionEnvironment.MissionMessenger.OnGoldTick += MissionMessengerOnOnGoldTick;
            TurnSuitableOn();
        }

        /// <summary>
        /// Only Empty and Settled have suitable counterparts; a tile in any other state is left
        /// unchanged.
        /// </summary>
        public void TurnSuitableOn()
        {
            if (_currentState == State.Empty)
            {
                SetState(State.Suitable);
            }
            else if (_currentState == State.Settled)
            {
                SetState(State.SettledSuitable);
            }
        }

        /// <summary>
        /// Draft drops straight to Empty, not Suitable. Blocked-location previews are cleared and
        /// the location is deselected whatever the state.
        /// </summary>
        public void TurnSuitableOff()
        {
            if (_campMoveLocation != null)
            {
                _campMoveLocation = null;
                Core.MissionEnvironment.MissionMessenger.OnGoldTick -= MissionMessengerOnOnGoldTick;
            }

            if (_currentState == State.Suitable || _currentState == State.Draft)
            {
                SetState(State.Empty);
            }
            else if (_currentState == State.SettledSuitable)
            {
                SetState(State.Settled);
            }

            MainController.Instance.TileController.ClearPotentiallyBlockedLocations();
            MainController.Instance.TileController.LocalSelectObserver.Deselect(Guid);
        }

        public void OnClick_Confirm()
        {
            if (_currentState != State.Draft)
            {
                return;
            }

            ConfirmInner();
        }

        /// <summary>
        /// Cycles the index and wraps to 0, so three rotations go 0→1→2→0. Blocked locations are
        /// recomputed before the redraw so the confirm icon matches the new rotation. This needs a
        /// selected hand card.
        /// </summary>
        public void OnClick_Rotate()
        {
            if (_draftSuitableRotations == null || _draftSuitableRotations.Length == 0)
            {
                return;
            }

            _draftRotationIndex++;
            if (_draftRotationIndex >= _draftSuitableRotations.Length)
            {
                _draftRotationIndex = 0;
            }

            UpdatePotentiallyBlockedLocations();

            UpdateView();

            UiMessenger.Invoke(new TilePrefabRotatedEventArgs(this));
        }

        /// <summary>
        /// The local select observer promotes a Suitable tile to Draft; other states ignore
        /// selection.
        /// </summary>
        public void SelectLocal()
        {
            if (_currentState == State.Suitable)
            {
                SetState(State.Draft);
            }
        }

        /// <summary>
        /// Demotes Draft back to Suitable and always clears building highlights.
        /// </summary>
        public void DeselectLocal()
        {
            if (_currentState == State.Draft)
            {
                SetState(State.Suitable);
            }
            
            HighlightController.Instance.Clear();
        }

        /// <summary>
        /// Resolves the mission card from the selected hand card. With no selection it logs an
        /// error and leaves previews unchanged.
        /// </summary>
        private void UpdatePotentiallyBlockedLocations()
        {
            if (!MainController.Instance.CurrentlySelectedHandCardGuid.HasValue)
            {
                Debug.LogError($"{nameof(UpdatePotentiallyBlockedLocations)} called without CurrentlySelectedHandCardGuid.Value!");
                return;
            }

            var cardData = Core.MissionEnvironment.MissionDataManager.MissionCards[MainController.Instance.CurrentlySelectedHandCardGuid.Value];
            
            UpdatePotentiallyBlockedLocations(cardData);
        }

        private void UpdatePotentiallyBlockedLocations(MissionCard missionCard)
        {
            var locations = Core.MissionEnvironment.BlockedLocationService.GetPotentiallyBlockedLocations(
                _draftModel,
                _draftSuitableRotations[_draftRotationIndex],
                Location,
                missionCard);

            MainController.Instance.TileController.SetPotentiallyBlockedLocations(locations);
        }

        /// <summary>
        /// Stale draft buildings (a non-empty list but no model) are hidden first. Then each state
        /// sets its sprite and previews, and a state not listed here throws.
        /// </summary>
        private void UpdateView()
        {
            if (_draftPrefabs.Any() && _draftModel == null)
            {
                _draftPrefabs.Clear();
                MainController.Instance.BuildingController.HideDrafts();
            }
            
            switch (_currentState)
            {
                case State.Empty:
                case State.Suitable:
                case State.CircleWrongDraft:
                case State.CircleWrongDraftSuitable:
                {
                    Image.sprite = MainController.Instance.AtlasController.GetAtlas("Tile Body").GetSprite(_settingsNeutralSpriteImage);
                    // An empty decoration name leaves the previous decoration sprite in place.
                    if (!string.IsNullOrEmpty(_decorationSpriteImage))
                    {
                        Decoration.sprite = AssetBundleLoader.GetSprite(_decorationSpriteImage);
                    }

                    break;
                }
                case State.Draft:
                {
                    Image.sprite = GetLandSprite(_draftModel?.Sides.HasNomadLandSides() ?? false);
                    Decoration.enabled = false;
                    // The building previews returned for the current rotation replace the stored
                    // list, which UpdateView later clears once the draft model is gone.
                    _draftPrefabs = MainController.Instance.BuildingController.ResetDrafts(_draftModel, _draftSuitableRotations[_draftRotationIndex], Guid, true);
                    // The confirm icon reflects whether placing in this rotation would block other
                    // locations.
                    _confirmButton.UpdateConfirmIcon(HasDraftBlockedLocations());
                    break;
                }
                case State.CircleDraft:
                case State.CircleDraftSuitable:
                {
                    Image.sprite = GetLandSprite(_draftModel?.Sides.HasNomadLandSides() ?? false);
                    Decoration.enabled = false;
                    break;
                }
                case State.EmptyDraft:
                    _draftPrefabs = MainController.Instance.BuildingController.ResetDrafts(_draftModel,
                        _draftSuitableRotations[_draftRotationIndex], Guid, false);
                    break;

                case State.Settled:
                case State.SettledSuitable:
                {
                    Image.sprite = GetLandSprite(Tile.HasNomadLandSides);
                    break;
                }

                default:
                    throw new ArgumentOutOfRangeException(
                        $"Selected _tileState {_currentState} is not supported by UpdateTileState Draw");
            }

            // The suitable frame is shown for the plain suitable state, the settled suitable state
            // and both suitable circle-preview states.
            Suitable.gameObject.SetActive(_currentState == State.Suitable || _currentState == State.SettledSuitable || _currentState == State.CircleDraftSuitable || _currentState == State.CircleWrongDraftSuitable);
            UpdateCampSuitableColor();

            // Rotate appears only with two or more rotations. Confirm is hidden when the placement
            // qualifies for auto-confirm, because AddTile confirms it directly.
            _rotateButton.gameObject.SetActive(_currentState == State.Draft && _draftSuitableRotations.Length > 1);
            _confirmButton.gameObject.SetActive(_currentState == State.Draft && !CanAutoConfirm());
        }

        private Sprite GetLandSprite(bool isNomadLand)
        {
            return isNomadLand ?
                    NomadSprite :
                    MainController.Instance.AtlasController.GetAtlas("Tile Body").GetSprite(ImageHelper.GetSettledSpriteName(Core.MissionEnvironment.MissionDataManager.Mission.SubBiome));
        }

        /// <summary>
        /// MainController is told of the placement first; then the hand is unblocked and the
        /// suitable locations are cleared. The preselect window calls back here with the chosen
        /// card set.
        /// </summary>
        private void ConfirmInner(HashSet<Guid> preselectedCardCodes = null)
        {
            MainController.Instance.OnCardLocationConfirmed(this, preselectedCardCodes);
            MainController.Instance.HandController.UnblockAllCardInHand();
            MainController.Instance.TileController.ClearSuitableLocations();
        }

        #region IAddTileDropObject

        public void Clear()
        {
            SetState(State.Empty);
        }

        /// <summary>
        /// The card code is not consulted; only the Draft and Suitable states decide.
        /// </summary>
        public bool CanAddTile(string cardCode)
        {
            return _currentState == State.Draft || _currentState == State.Suitable;
        }

        /// <summary>
        /// Excludes Draft, Suitable and Settled states and any location already reserved in mission
        /// data.
        /// </summary>
        public bool CanHoverTile()
        {
            return _currentState != State.Draft && _currentState != State.Suitable && _currentState != State.Settled
                                                && !Core.MissionEnvironment.MissionDataManager.ReservedLocations.ContainsKey(Location);
        }

        /// <summary>
        /// Plays immediately only when auto-confirm holds. If the card needs other cards
        /// preselected, the window opens with ConfirmInner as its callback and canPlayCard stays
        /// false.
        /// </summary>
        public void AddTile(MissionCard missionCard, out bool canPlayCard)
        {
            canPlayCard = false;
            if (!CanAutoConfirm())
            {
                return;
            }

            if (CardPlayHelper.CardNeedPreselectedCards(missionCard, Core.MissionEnvironment.MissionDataManager, out var numberToPreselect, out var totalCardInHand, out var preselectedCards))
            {
                MainController.Instance.WindowController.ShowMissionCardsPreselectWindow(preselectedCards, numberToPreselect, totalCardInHand, ConfirmInner);
            }
            else
            {
                canPlayCard = true;
                ConfirmInner();
            }
        }

        /// <summary>
        /// True only in Draft with exactly one rotation and no blocked locations; two rotations,
        /// for example, leave the player to use the buttons.
        /// </summary>
        private bool CanAutoConfirm()
        {
            return _currentState == State.Draft && _draftSuitableRotations.Length == 1 && !HasDraftBlockedLocations();
        }

        /// <summary>
        /// Reads CurrentlySelectedHandCardGuid.Value without a check, so it throws when no hand
        /// card is selected.
        /// </summary>
        private bool HasDraftBlockedLocations()
        {
            var cardData = Core.MissionEnvironment.MissionDataManager.MissionCards[MainController.Instance.CurrentlySelectedHandCardGuid.Value];

            var locations = Core.MissionEnvironment.BlockedLocationService.GetPotentiallyBlockedLocations(
                            _draftModel,
                            _draftSuitableRotations[_draftRotationIndex],
                            Location,
                            cardData);

            return locations.Count > 0;
        }

        /// <summary>
        /// Null rotations mean the card cannot go here, so the one-element fallback is used.
        /// </summary>
        public void AddTileHoverIn(MissionCard missionCard)
        {
            var rotations = CardPlayHelper.GetAvailableRotations(missionCard.CardData.Code, Location, Core.MissionEnvironment.MissionDataManager);
            var isSuitable = rotations != null;

            // The model and rotations must be set before Select, because selection can run
            // SelectLocal → SetState → UpdateView, which reads them.
            _draftModel = GameDataManager.Instance.Tiles.GetItem(missionCard.CardData.Code);
            _draftSuitableRotations = isSuitable ? rotations.ToArray() : _nonSuitableDraftRotations;
            _draftRotationIndex = 0;

            MainController.Instance.TileController.LocalSelectObserver.Select(Location);

            UpdatePotentiallyBlockedLocations(missionCard);

            foreach (var tileBuildingModel in _draftModel.Buildings)
            {
                var buildingModel = tileBuildingModel.GetBuildingModel(GameDataManager.Instance);
                HighlightController.Instance.HighlightBuildingDraft(Location, buildingModel, missionCard);
            }
            
            // Only a still-Empty tile becomes the EmptyDraft preview; a Suitable tile was already
            // moved to Draft by the selection above.
            if (_currentState == State.Empty)
            {
                SetState(State.EmptyDraft);
            }

            if (!string.IsNullOrEmpty(missionCard.CardData.BorealUnitCode))
            {
                // The existing draft is kept only when this tile reached Draft.
                var keepCurrentDraft = _currentState == State.Draft;
                MainController.Instance.TileController.ShowBorealCircleDrafts(Location, keepCurrentDraft);   
            }
        }

        /// <summary>
        /// Clearing the selection can turn Draft back into Suitable through DeselectLocal; an
        /// EmptyDraft preview returns to Empty here.
        /// </summary>
        public void AddTileHoverOut()
        {
            MainController.Instance.TileController.LocalSelectObserver.ClearSelection();

            if (_currentState == State.EmptyDraft)
            {
                SetState(State.Empty);
            }
            
            MainController.Instance.TileController.HideBorealCircleDrafts(Location);
        }

        #endregion

        #region ISpawnUnitsDropObject

        public bool CanSpawnUnits(ICardData cardData)
        {
            // Needs a settled suitable tile and a card that can spawn units.
            return _currentState == State.SettledSuitable && cardData.CardSpawnTargets.Contains(EntityType.Unit);
        }

        #endregion

        #region ISpawnBuildingDropObject

        public bool CanSpawnBuilding()
        {
            return _currentState == State.SettledSuitable;
        }

        #endregion

        #region ISpawnCampDropObject

        /// <summary>
        /// Accepts both empty and settled suitable tiles, but checks for the Unit spawn target, not
        /// a camp one.
        /// </summary>
        public bool CanSpawnCamp(ICardData cardData)
        {
            return (_currentState == State.SettledSuitable || _currentState == State.Suitable) && cardData.CardSpawnTargets.Contains(EntityType.Unit);
        }

        #endregion

        #region IRayCastHoverable

        /// <summary>
        /// Ignored in camp-move mode. Otherwise suitable hand cards are shown unless the location
        /// is currently blocked.
        /// </summary>
        public void RayCastHoverIn()
        {
            if (_campMoveLocation != null)
            {
                return;
            }
            
            if (!Core.MissionEnvironment.BlockedLocationService.BlockedLocations.Contains(Location))
            {
                MainController.Instance.HandController.ShowSuitableCards(Location);
            }
        }

        public void RayCastHoverOut()
        {
            MainController.Instance.HandController.HideSuitableCards();
        }

        /// <summary>
        /// The tile is its own hover target when its location is soil-blocked or available and no
        /// card is in play; otherwise the hover passes to the single object on the tile.
        /// </summary>
        private IRayCastHoverable GetHoverableObject()
        {
            if (!Core.MissionEnvironment.IsActive)
            {
                return null;
            }
            
            if ((MainController.Instance.TileController.NbrSoilBlockedLocations.Contains(Location) || 
                Core.MissionEnvironment.MissionDataManager.AvailableLocations.Contains(Location)) 
                && !MainController.Instance.HandController.HasCardInPlay)
            {
                return this;
            }

            return GetSelectableObject()?.HoverObject;
        }

        /// <summary>
        /// Returns null when the mission is inactive, the tile has no Tile model or a camp move is
        /// offered. A circle platform wins first, then a castle building at this location.
        /// </summary>
        private IRayCastProvider GetSelectableObject()
        {
            if (!Core.MissionEnvironment.IsActive)
            {
                return null;
            }

            if (Tile == null)
            {
                return null;
            }

            if (_campMoveLocation != null)
            {
                return null;
            }

            if (MainController.Instance.CirclePlatformController.Circles.TryGetValue(Location, out var circlePlatformPrefab))
            {
                return circlePlatformPrefab;
            }

            foreach (var (_, castle) in Core.MissionEnvironment.MissionDataManager.BuildingCastles)
            {
                if (castle.Location == Location)
                {
                    return MainController.Instance.BuildingController.Buildings[castle.Id];
                }
            }
            
            var prefabs = MainController.Instance.CampsContainer.ActiveEntities.Where(x => x.Location == Tile.Location).ToList();
            var buildings = Core.MissionEnvironment.MissionDataManager.Buildings.Values
                .Where(x => x.Location == Location)
                .ToArray();
            var castleParts = Core.MissionEnvironment.MissionDataManager.CastleParts.Values
                .Where(x => x.Structure != null && x.Location == Location)
                .ToArray();

            // Exactly one occupant is needed; a building plus a camp on the same tile gives 2 and
            // returns null, so nothing is selected.
            var total = buildings.Length + castleParts.Length + prefabs.Count;
            if (total != 1)
            {
                return null;
            }

            if (castleParts.Any())
            {
                return MainController.Instance.CastleController.CastleParts2D[castleParts.First().Id];
            }

            if (prefabs.Any())
            {
                return MainController.Instance.CampsContainer.ActiveEntities.First(x => x.Location == Tile.Location);
            }

            var building = buildings.First();

            // TryGetValue leaves the result null when the building has no registered prefab.
            MainController.Instance.BuildingController.Buildings.TryGetValue(building.Id, out var prefab);

            return prefab;
        }

        #endregion

        #region IAddRuneDropObject

        public bool CanAddRune(string runeCode) 
        {
            var camp = GetCamp();
            return camp != null && camp.CanAddRune(runeCode);
        }

        public void AddRune(string runeCode) 
        {
            var camp = GetCamp();
            camp?.AddRune(runeCode);
        }

        public void AddRuneHoverIn() 
        {
            var camp = GetCamp();
            camp?.AddRuneHoverIn();
        }

        public void AddRuneHoverOut() 
        {
            var camp = GetCamp();
            camp?.AddRuneHoverOut();
        }

        /// <summary>
        /// Rune operations pass to the first active camp on this location; with no camp they do
        /// nothing or report false.
        /// </summary>
        private IAddRuneDropObject GetCamp() 
        {
            return MainController.Instance.CampsContainer.ActiveEntities.FirstOrDefault(x => x.Location == Location);
        }

        #endregion

        /// <summary>
        /// Candidates are tried in a fixed order: castle, castle building, building, road, circle
        /// platform. The first one the card's spell strategy accepts is returned.
        /// </summary>
        public IEntity GetSpellTarget(ICardData cardData, MissionCard missionCard)
        {
            var castle = Core.MissionEnvironment.CastleService.Castles.Values.FirstOrDefault(x => x.Locations.Contains(Location));
            if (castle != null && missionCard.SpellPlayStrategy.CanPlayOnTarget(cardData, castle))
            {
                return castle;
            }
            
            var castleBuilding = Core.MissionEnvironment.MissionDataManager.BuildingCastles.Values.FirstOrDefault(x => x.Location == Location);
            if (castleBuilding != null && missionCard.SpellPlayStrategy.CanPlayOnTarget(cardData, castleBuilding))
            {
                return castleBuilding;
            }

            var building = Core.MissionEnvironment.MissionDataManager.Buildings.Values.FirstOrDefault(x => x.Location == Location);
            if (building != null && missionCard.SpellPlayStrategy.CanPlayOnTarget(cardData, building))
            {
                return building;
            }

            // Among roads passing through this tile, the one with the most road parts is tried.
            var road = Core.MissionEnvironment.MissionDataManager.Roads.Values.Where(x => x.Locations.Contains(Location)).OrderByDescending(x => x.RoadParts.Count).FirstOrDefault();
            if (road != null && missionCard.SpellPlayStrategy.CanPlayOnTarget(cardData, road))
            {
                return road;
            }

            if (Core.MissionEnvironment.CircleService.CirclePlatforms.TryGetValue(Location, out var circlePlatform) && missionCard.SpellPlayStrategy.CanPlayOnTarget(cardData, circlePlatform))
            {
                return circlePlatform;
            }

            return null;
        }

        private void MissionMessengerOnOnGoldTick()
        {
            UpdateCampSuitableColor();
        }

        /// <summary>
        /// Recolours only in camp-move mode: the frame shows the suitable colour when current gold
        /// allows the move and the non-suitable colour otherwise.
        /// </summary>
        private void UpdateCampSuitableColor()
        {
            if (_campMoveLocation != null)
            {
                Suitable.color = _campMoveLocation.CanMove(Core.MissionEnvironment.GoldService.CurrentGold) ? UiConstants.Colours.SuitableTileFrame : UiConstants.Colours.NonSuitableTileFrame;
            }
        }

        /// <summary>
        /// Unsubscribes only while the mission environment is active.
        /// </summary>
        private void OnDisable()
        {
            if (Core.MissionEnvironment.IsActive)
            {
                Core.MissionEnvironment.MissionMessenger.OnGoldTick -= MissionMessengerOnOnGoldTick;
            }
        }

        public void Click()
        {
            if (_campMoveLocation == null)
            {
                return;
            }

            // A successful move clears the global selection; a failed one leaves it in place.
            var wasMoved = _campMoveLocation.Camp.TryMove(Location);
            if (wasMoved)
            {
                GlobalSelectObserver.ClearSelection();
            }
        }

        public void HoverIn()
        {
            UiMessenger.Invoke<TileHoverInEventArgs>(new TileHoverInEventArgs(this));
        }

        public void HoverOut()
        {
            UiMessenger.Invoke<TileHoverOutEventArgs>(new TileHoverOutEventArgs(this));
        }

        /// <summary>
        /// The isNeutral argument is ignored and the tile always becomes Settled. The explicit
        /// UpdateView redraws even when SetState returned early because the tile was already
        /// Settled.
        /// </summary>
        public void IsNeutralChanged(bool isNeutral)
        {
            SetState(State.Settled);
            UpdateView();
        }

        /// <summary>
        /// Only Empty or Suitable tiles show the boreal circle platform preview, in the valid or
        /// wrong variant. Other states are left alone.
        /// </summary>
        public void CircleDraftOn(bool isValidPlacement)
        {
            if (_currentState == State.Empty)
            {
                _draftModel = GameDataManager.Instance.Tiles.GetItem("tile_boreal_circle_platform");
                _draftSuitableRotations = _nonSuitableDraftRotations;
                _draftRotationIndex = 0;
                
                SetState(isValidPlacement ? State.CircleDraft : State.CircleWrongDraft);
            }
            else if (_currentState == State.Suitable)
            {
                _draftModel = GameDataManager.Instance.Tiles.GetItem("tile_boreal_circle_platform");
                _draftSuitableRotations = _nonSuitableDraftRotations;
                _draftRotationIndex = 0;

                SetState(isValidPlacement ? State.CircleDraftSuitable : State.CircleWrongDraftSuitable);
            }
        }

        /// <summary>
        /// Returns each circle preview to the state it came from: the suitable variants go to
        /// Suitable and the rest go to Empty.
        /// </summary>
        public void CircleDraftOff()
        {
            if (_currentState == State.CircleDraftSuitable || _currentState == State.CircleWrongDraftSuitable)
            {
                SetState(State.Suitable);
            }
            else if (_currentState == State.CircleDraft || _currentState == State.CircleWrongDraft)
            {
                SetState(State.Empty);
            }
        }

        public enum State
        {
            Empty,
            Suitable,
            EmptyDraft,
            Draft,
            Settled,
            SettledSuitable,
            CircleWrongDraft,
            CircleWrongDraftSuitable,
            CircleDraft,
            CircleDraftSuitable
        }
        
        /// <summary>
        /// Six states count as drafts; Empty, Suitable, Settled and SettledSuitable do not.
        /// </summary>
        private static bool IsDraftState(State state)
        {
            return state == State.Draft
                || state == State.EmptyDraft
                || state == State.CircleDraft
                || state == State.CircleDraftSuitable
                || state == State.CircleWrongDraft
                || state == State.CircleWrongDraftSuitable;
        }
    }
}
