/*
 * Shows one piece of a castle in 2D and passes its hover, selection, rune drops, tower replacement
 * and spell targeting on to the castle that owns the piece. The owning castle is found by the
 * part's Structure id in the castle controller's Castles collection. When the part has no
 * Structure, that lookup gives null and the piece handles hover by itself. Init has to run before
 * any other member, because every member reads the stored part.
 */
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.LocalizationData;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs.Interfaces.DropObjects;
using Utils.CustomExceptions;
using Utils.Extensions;
using Utils.UtilComponents;

namespace SceneMain.Prefabs
{
	public class BaseCastlePart2DPrefab : BaseDestructibleBuildingPrefab, IReplaceAllTowersDropObject, ICastTargetSpellDropObject
	{
		private CastlePart _castlePart;
		public CastlePart CastlePart => _castlePart;

		/// <summary>
		/// The tooltip is built anew on each read from the title and description of the part's
		/// building model, and both are translated each time.
		/// </summary>
		public override TooltipInfo[] Tooltips =>
			new[] { new TooltipInfo(LocalizationDataManager.Translate(_castlePart.BuildingModel.TitleTranslation),
				LocalizationDataManager.Translate(_castlePart.BuildingModel.DescriptionTranslation)) };

		public override IRayCastHoverable HoverObject
		{
			get
			{
				// A draft can never be hovered.
				if (Building is BuildingDraft)
				{
					return null;
				}

				// With no owning castle the piece itself is hovered. With a castle, the castle is
				// hovered only if it allows hovering; otherwise nothing is.
				var castlePrefab = GetCastlePrefab();
				if (castlePrefab == null)
				{
					return this;
				}

				if (castlePrefab.CanHover())
				{
					return castlePrefab;
				}

				return null;
			}
		}

		public override IGlobalSelectable SelectObject => GetCastlePrefab();

		public void Init(CastlePart castlePart, string prefabName)
		{
			_castlePart = castlePart;
			// Colliders are fitted to Location only after the base initialization has run.
			base.Init(castlePart, prefabName);

			foreach (var highlightComponent in SelectableImages)
			{
				highlightComponent.UpdateCollider2D(Location);
			}
		}

		/// <summary>
		/// The structure decides whether a rune is accepted, not the building. A part with no
		/// structure rejects every rune.
		/// </summary>
		public override bool CanAddRune(string runeCode) => _castlePart.Structure?.CanAddRune(runeCode) == true;

		public override void AddRune(string runeCode)
		{
			// The rune goes onto the whole castle structure, and the castle highlight then
			// animates for that rune code.
			_castlePart.Structure.AddRune(runeCode);
			HighlightController.Instance.AnimatedHighlightByRuneSelectedCastle(runeCode);
		}

		public override void AddRuneHoverIn()
		{
			HighlightController.Instance.HighlightCastleForRuneDrop(_castlePart.Structure);
		}

		public override void AddRuneHoverOut()
		{
			HighlightController.ClearOverlayCastle(_castlePart.Structure);
		}

		/// <summary>
		/// The tower code plays no part in the check; only the structure decides.
		/// </summary>
		public bool CanReplaceAllTowers(string towerCode) => _castlePart.Structure?.CanReplaceAllTowers() == true;

		public void ReplaceAllTowers(string towerCode)
		{
			var castle = GetCastlePrefab();
			castle.ReplaceAllTowers(towerCode);
		}

		public void ReplaceAllTowersHoverIn(string towerCode)
		{
			GetCastlePrefab()?.ReplaceAllTowersHoverIn(towerCode);
		}

		public void ReplaceAllTowersHoverOut()
		{
			GetCastlePrefab()?.ReplaceAllTowersHoverOut();
		}

		/// <summary>
		/// Returns null when either the part or its Structure is missing. Otherwise it indexes the
		/// Castles collection by the structure id.
		/// </summary>
		private CastlePrefab GetCastlePrefab()
		{
			if (_castlePart?.Structure != null)
			{
				return MainController.Instance.CastleController.Castles[_castlePart.Structure.Id];
			}

			return null;
		}

		public IEntity GetSpellTarget(ICardData cardData, MissionCard missionCard)
		{
			var castle = _castlePart.Structure;

			// The spell targets the whole castle structure, and only when the card's play strategy
			// accepts that target. Otherwise the result is null.
			return castle != null && missionCard.SpellPlayStrategy.CanPlayOnTarget(cardData, castle) ? castle : null;
		}

		public void ChangeSpriteRendererAlpha(float f)
		{
			// Applies the same alpha to the sprite renderer of every selectable image.
			foreach (var highlight in SelectableImages)
			{
				highlight.Image.ChangeSpriteRendererAlpha(f);
			}
		}
	}
}
