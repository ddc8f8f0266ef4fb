/*
 * Draws coloured edge markers on the map grid that show which ground type each open tile side must
 * match, plus markers on reserved cells that have no tile. Messenger events drive it. Selecting a
 * tile card, or calling ShowHints, turns hints on, and UpdateView then redraws them from
 * MissionDataManager's Borders, Tiles and ReservedLocations. While a tile is drafted, rotated or
 * removed, its four sides are drawn into the same four per-side containers, keyed by location,
 * that hold the hint images. Every sprite lookup depends on Awake having filled the direction
 * dictionaries before any event arrives.
 */
using System;
using System.Collections.Generic;
using Global;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Common.Helpers;
using Bravator.Core.Constants;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Extensions;
using Bravator.Core.GameData.Enums;
using SceneMain.Containers;
using SceneMain.Messengers;
using SceneMain.Prefabs;
using UnityEngine;
using Utils;
using SceneMainCore = Core;

namespace SceneMain
{
	public class TileHintController : EntityPrefab, IUiConsumer<HandCardSelectedEventArgs>, IUiConsumer<HandCardDeselectedEventArgs>,
		IConsumer<TileDraftInEventArgs, UiEvent>, IConsumer<TileDraftOutEventArgs, UiEvent>, IConsumer<TilePrefabRotatedEventArgs, UiEvent>
	{
		/// <summary>
		/// Set by the first instance to run Awake; a later instance returns early and neither
		/// registers for events nor fills its sprite dictionaries.
		/// </summary>
		public static TileHintController Instance { get; private set; }

		/// <summary>
		/// Pool of soil-blocked markers, filled only through ShowSoilBlockedLocation and emptied as
		/// a whole when hints are switched off.
		/// </summary>
		private readonly GameObjectContainer _soilBlockedPrefabsContainer = new GameObjectContainer(GameObjectActivationMode.MoveTransform);

		/// <summary>
		/// One container per tile side, each keyed by grid location, so a location has one entry
		/// per side; hint borders and draft borders share these containers.
		/// </summary>
		private readonly EntityPrefabContainerWithId<TileImagePrefab, Point> _topInnerBorderPrefabsContainer = new EntityPrefabContainerWithId<TileImagePrefab, Point>(GameObjectActivationMode.MoveTransform);
		private readonly EntityPrefabContainerWithId<TileImagePrefab, Point> _rightInnerBorderPrefabsContainer = new EntityPrefabContainerWithId<TileImagePrefab, Point>(GameObjectActivationMode.MoveTransform);
		private readonly EntityPrefabContainerWithId<TileImagePrefab, Point> _bottomInnerBorderPrefabsContainer = new EntityPrefabContainerWithId<TileImagePrefab, Point>(GameObjectActivationMode.MoveTransform);
		private readonly EntityPrefabContainerWithId<TileImagePrefab, Point> _leftInnerBorderPrefabsContainer = new EntityPrefabContainerWithId<TileImagePrefab, Point>(GameObjectActivationMode.MoveTransform);

		/// <summary>
		/// Each array follows the order of EnumValues.Directions; FillSprites turns it into a
		/// lookup by Direction.
		/// </summary>
		[SerializeField] private Sprite[] _innerBorders;
		[SerializeField] private Sprite[] _castleBorders;
		[SerializeField] private Sprite[] _nomadLandBorders;
		[SerializeField] private Sprite[] _roadBorders;
		[SerializeField] private Sprite[] _fieldBorders;

		[SerializeField] private GameObject _soilBlockedPrefab;

		/// <summary>
		/// _showingHints records whether hint images are on screen; _permanentHints and
		/// _tileCardSelected are two independent reasons to show them, and hints stay up while
		/// either is true.
		/// </summary>
		private bool _showingHints;
		private bool _permanentHints;
		private bool _tileCardSelected;

		private Dictionary<Direction, Sprite> _innerBorderSprites;
		private Dictionary<Direction, Sprite> _castleBorderSprites;
		private Dictionary<Direction, Sprite> _nomadLandBorderSprites;
		private Dictionary<Direction, Sprite> _roadBorderSprites;
		private Dictionary<Direction, Sprite> _fieldBorderSprites;

		/// <summary>
		/// The tile being drafted, kept so TileDraftOut knows which location's side images to
		/// remove.
		/// </summary>
		private TilePrefab _draftTilePrefab;

		private void Awake()
		{
			if (Instance != null)
				return;

			Instance = this;

			_innerBorderSprites = FillSprites(_innerBorders);
			_castleBorderSprites = FillSprites(_castleBorders);
			_nomadLandBorderSprites = FillSprites(_nomadLandBorders);
			_roadBorderSprites = FillSprites(_roadBorders);
			_fieldBorderSprites = FillSprites(_fieldBorders);

			UiMessenger.Register<HandCardSelectedEventArgs>(UiEvent.HandCardSelected, this);
			UiMessenger.Register<HandCardDeselectedEventArgs>(UiEvent.HandCardDeselected, this);
			UiMessenger.Register<TileDraftInEventArgs>(UiEvent.TileDraftIn, this);
			UiMessenger.Register<TileDraftOutEventArgs>(UiEvent.TileDraftOut, this);
			UiMessenger.Register<TilePrefabRotatedEventArgs>(UiEvent.TilePrefabRotated, this);
		}

		/// <summary>
		/// Turns hints on regardless of card selection; if they are already shown, UpdateView
		/// rebuilds them.
		/// </summary>
		public void ShowHints()
		{
			_permanentHints = true;
			UpdateView();
		}

		/// <summary>
		/// Clears only the permanent reason, so hints stay up while a tile card is still selected.
		/// </summary>
		public void HideHints()
		{
			_permanentHints = false;
			UpdateView();
		}

		/// <summary>
		/// Returns the side sprite for Castle, NomadLand, Field or Road, and null for any other
		/// ground type, which TryGetSprite treats as nothing to draw. A direction missing from the
		/// dictionary throws KeyNotFoundException, for example when a serialized array was shorter
		/// than the direction list.
		/// </summary>
		public Sprite GetSpriteForDirection(GroundType groundType, Direction direction)
		{
			switch (groundType)
			{
				case GroundType.Castle:
					return
						_castleBorderSprites[direction];
				case GroundType.NomadLand:
					return
						_nomadLandBorderSprites[direction];
				case GroundType.Field:
					return
						_fieldBorderSprites[direction];
				case GroundType.Road:
					return
						_roadBorderSprites[direction];
				default:
					return null;
			}
		}

		public void Consume(HandCardSelectedEventArgs eventArgs)
		{
			// Only tile-type cards enable hints; any other card leaves the state unchanged.
			if (eventArgs.MissionCard.CardData.CardType.ToSuperType() != CardSuperType.Tile)
				return;

			_tileCardSelected = true;
			UpdateView();
		}

		public void Consume(HandCardDeselectedEventArgs eventArgs)
		{
			// Ignores the deselection when no tile card set the flag, so deselecting a non-tile
			// card causes no redraw.
			if (!_tileCardSelected)
				return;

			_tileCardSelected = false;
			UpdateView();
		}

		public void Consume(TilePrefabRotatedEventArgs eventArgs)
		{
			// Recolours the four draft sides for the new rotation at the prefab's current
			// location.
			ShowTileDraftBorders(eventArgs.TilePrefab);
		}

		public void Consume(TileDraftInEventArgs eventArgs)
		{
			_draftTilePrefab = eventArgs.TilePrefab;
			ShowTileDraftBorders(_draftTilePrefab);
		}

		/// <summary>
		/// Removes the draft's four side images. When hints are active, UpdateView then clears and
		/// redraws them, because these containers also hold the hint images for that location.
		/// </summary>
		public void Consume(TileDraftOutEventArgs eventArgs)
		{
			if (_draftTilePrefab != null)
			{
				RemoveTileBorders(_draftTilePrefab.Location);
				_draftTilePrefab = null;
				UpdateView();
			}
		}

		public void ShowSoilBlockedLocation(Point location)
		{
			// The lambda acts as the factory when the pool must create a new marker; the marker
			// returned is moved to the location's map point.
			_soilBlockedPrefabsContainer.ActivateItem(() => Instantiate(_soilBlockedPrefab, Vector3.zero, Quaternion.identity)).transform.localPosition = location.ConvertToMapPoint();
		}

		private void RemoveTileBorders(Point location)
		{
			// TryDeactivateItem allows a side with no image at this location, so no prior check is
			// needed.
			_topInnerBorderPrefabsContainer.TryDeactivateItem(location, out TileImagePrefab _);
			_rightInnerBorderPrefabsContainer.TryDeactivateItem(location, out TileImagePrefab _);
			_bottomInnerBorderPrefabsContainer.TryDeactivateItem(location, out TileImagePrefab _);
			_leftInnerBorderPrefabsContainer.TryDeactivateItem(location, out TileImagePrefab _);
		}

		private void ShowTileDraftBorders(TilePrefab tilePrefab)
		{
			Point location = tilePrefab.Location;
			// Draft, CircleDraft and CircleDraftSuitable count as suitable; in any other state the
			// sides are drawn in the plain ground colours.
			bool isSuitable = tilePrefab.CurrentState == TilePrefab.State.Draft || tilePrefab.CurrentState == TilePrefab.State.CircleDraft || tilePrefab.CurrentState == TilePrefab.State.CircleDraftSuitable;

			// Shared by all four sides, so the map-point conversion runs at most once, and not at
			// all if nothing reads the value.
			var position = new Lazy<Vector2>(() => location.ConvertToMapPoint());
			// The model's sides rotated by the draft rotation; indices 0 to 3 are drawn as top,
			// right, bottom and left.
			var sides = tilePrefab.DraftModel.Sides.RotateSides((int)tilePrefab.DraftRotation);

			ShowTileDraftBorder(_topInnerBorderPrefabsContainer, location, location.GetTop(), position, isSuitable, Direction.Top, sides[0]);
			ShowTileDraftBorder(_rightInnerBorderPrefabsContainer, location, location.GetRight(), position, isSuitable, Direction.Right, sides[1]);
			ShowTileDraftBorder(_bottomInnerBorderPrefabsContainer, location, location.GetBottom(), position, isSuitable, Direction.Bottom, sides[2]);
			ShowTileDraftBorder(_leftInnerBorderPrefabsContainer, location, location.GetLeft(), position, isSuitable, Direction.Left, sides[3]);
		}

		private void ShowTileDraftBorder(
			EntityPrefabContainerWithId<TileImagePrefab, Point> container,
			Point location,
			Point nbrLocation,
			Lazy<Vector2> position,
			bool isSuitable,
			Direction direction,
			GroundType groundType)
		{
			var borderPrefab = container.ActivateOrGetItem(location, InitTileBorderPrefab, position);
			// A side turns NonSuitableBorder only when three things hold: the neighbour cell is
			// occupied by a tile or a reservation, a border between the two cells is recorded, and
			// that border's ground type differs from this side. Example: a Road side next to a
			// tile whose recorded border is Castle gets NonSuitableBorder, while the same side
			// next to an empty cell gets the Road colour.
			var color = (SceneMainCore.MissionEnvironment.MissionDataManager.Tiles.ContainsKey(nbrLocation)
			               || SceneMainCore.MissionEnvironment.MissionDataManager.ReservedLocations.ContainsKey(nbrLocation))
			            && SceneMainCore.MissionEnvironment.MissionDataManager.Borders.TryGetValue(new Border(location, nbrLocation), out GroundType nbrGroundType)
			            && nbrGroundType != groundType
			                ? UiConstants.Colours.NonSuitableBorder
			                : GetColor(groundType, isSuitable);
			// The generic inner sprite is used for every side, so the ground type shows only
			// through the colour.
			borderPrefab.Init(_innerBorderSprites[direction], color);
		}

		private void UpdateView()
		{
			if (_permanentHints || _tileCardSelected)
			{
				// On a refresh the side images are cleared first, so borders that no longer apply
				// disappear; soil markers are not cleared here.
				if (_showingHints)
					ClearBorders();

				foreach ((Border border, GroundType groundType) in SceneMainCore.MissionEnvironment.MissionDataManager.Borders)
				{
					ShowHintBorder(border, groundType);
				}

				// Soil markers are placed only when hints change from hidden to shown; a refresh
				// keeps the existing markers instead of adding more.
				if (!_showingHints)
					foreach ((Point location, _) in SceneMainCore.MissionEnvironment.MissionDataManager.ReservedLocations)
					{
						if (!SceneMainCore.MissionEnvironment.MissionDataManager.Tiles.ContainsKey(location))
							ShowSoilBlockedLocation(location);
					}

				_showingHints = true;
			}
			else if (_showingHints)
			{
				// Turning hints off removes both the side images and the soil markers.
				ClearBorders();
				_soilBlockedPrefabsContainer.Clear();
				_showingHints = false;
			}
		}

		private void ClearBorders()
		{
			_topInnerBorderPrefabsContainer.Clear();
			_rightInnerBorderPrefabsContainer.Clear();
			_bottomInnerBorderPrefabsContainer.Clear();
			_leftInnerBorderPrefabsContainer.Clear();
		}

		private void ShowHintBorder(Border border, GroundType groundType)
		{
			Point point1 = border.Point1;
			Point point2 = border.Point2;

			bool hasTile1 = SceneMainCore.MissionEnvironment.MissionDataManager.Tiles.ContainsKey(point1);
			bool hasTile2 = SceneMainCore.MissionEnvironment.MissionDataManager.Tiles.ContainsKey(point2);
			// A border between two placed tiles needs no hint.
			if (hasTile1 && hasTile2)
				return;

			bool reserved1 = SceneMainCore.MissionEnvironment.MissionDataManager.ReservedLocations.ContainsKey(point1);
			bool reserved2 = SceneMainCore.MissionEnvironment.MissionDataManager.ReservedLocations.ContainsKey(point2);
			// A border between two reserved cells is skipped in the same way.
			if (reserved1 && reserved2)
				return;

			BorderHelper.GetDirections(point1, point2, out Direction direction1, out Direction direction2);

			// Both sides get the suitable colour when either cell is a suitable location.
			bool toBePreviewed = MainController.Instance.TileController.SuitableLocations.Contains(point1) || MainController.Instance.TileController.SuitableLocations.Contains(point2);
			var color = GetColor(groundType, toBePreviewed);

			// A hint is drawn only on a cell that is still open, meaning neither tiled nor
			// reserved.
			if (!reserved1 && !hasTile1)
				ShowHintSide(point1, direction1, color, groundType);
			if (!reserved2 && !hasTile2)
				ShowHintSide(point2, direction2, color, groundType);
		}

		/// <summary>
		/// Draws on the side opposite the given direction: Bottom uses the top container and the
		/// Top sprite, Left uses the right container, and so on. A ground type with no sprite draws
		/// nothing, and a direction outside the four throws NotSupportedException.
		/// </summary>
		private void ShowHintSide(Point location, Direction direction, Color groundColor, GroundType groundType)
		{
			var position = new Lazy<Vector2>(() => location.ConvertToMapPoint());

			switch (direction)
			{
				case Direction.Bottom:
					if (TryGetSprite(Direction.Top, groundType, out Sprite topSprite))
						_topInnerBorderPrefabsContainer.ActivateOrGetItem(location, InitTileBorderPrefab, position).Init(topSprite, groundColor, "Tile Bullets");
					break;
				case Direction.Left:
					if (TryGetSprite(Direction.Right, groundType, out Sprite rightSprite))
						_rightInnerBorderPrefabsContainer.ActivateOrGetItem(location, InitTileBorderPrefab, position).Init(rightSprite, groundColor, "Tile Bullets");
					break;
				case Direction.Top:
					if (TryGetSprite(Direction.Bottom, groundType, out Sprite bottomSprite))
						_bottomInnerBorderPrefabsContainer.ActivateOrGetItem(location, InitTileBorderPrefab, position).Init(bottomSprite, groundColor, "Tile Bullets");
					break;
				case Direction.Right:
					if (TryGetSprite(Direction.Left, groundType, out Sprite leftSprite))
						_leftInnerBorderPrefabsContainer.ActivateOrGetItem(location, InitTileBorderPrefab, position).Init(leftSprite, groundColor, "Tile Bullets");
					break;
				default:
					throw new System.NotSupportedException();
			}
		}

		private bool TryGetSprite(Direction direction, GroundType groundType, out Sprite sprite)
		{
			sprite = GetSpriteForDirection(groundType, direction);
			return sprite != null;
		}

		/// <summary>
		/// Factory the containers call when they need a new border image.
		/// </summary>
		private TileImagePrefab InitTileBorderPrefab() => Instantiate(GameObjectFactory.Instance.TileImagePrefab);

		/// <summary>
		/// Field, and any ground type not listed, gets the field colours.
		/// </summary>
		private Color GetColor(GroundType groundType, bool isSuitable)
		{
			switch (groundType)
			{
				case GroundType.Road:
					return isSuitable
						? UiConstants.Colours.SuitableRoadBorder
						: UiConstants.Colours.RoadBorder;
				case GroundType.Castle:
					return isSuitable
						? UiConstants.Colours.SuitableCastleBorder
						: UiConstants.Colours.CastleBorder;
				case GroundType.NomadLand:
					return isSuitable
						? UiConstants.Colours.SuitableNomadLandBorder
						: UiConstants.Colours.NomadLandBorder;
				default:
					return isSuitable
						? UiConstants.Colours.SuitableFieldBorder
						: UiConstants.Colours.FieldBorder;
			}
		}

		/// <summary>
		/// Pairs element i with EnumValues.Directions[i]. An array longer than that list fails on
		/// the index, and a shorter one leaves the later directions unmapped.
		/// </summary>
		private Dictionary<Direction, Sprite> FillSprites(Sprite[] borderSprites)
		{
			var result = new Dictionary<Direction, Sprite>(borderSprites.Length);
			for (var i = 0; i < borderSprites.Length; i++)
				result.Add(EnumValues.Directions[i], borderSprites[i]);
			return result;
		}
	}
}
