/*
 * A destructible building that keeps its building as an ITileBuilding. It redirects spell
 * targeting and the info window to the boreal unit at its location, and wraps a sprite animator
 * for the house.
 */
using Assets.Scripts.Utils.Animator;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units;
using UnityEngine;

namespace SceneMain.Prefabs.Buildings
{
    public class BorealHousePrefab : BaseDestructibleBuildingPrefab
    {
        [SerializeField] private SimpleSpriteAnimatorComponent _warriorHouseAnimator;

        public ITileBuilding BorealTileBuilding { get; private set; }

        public override void Init(IBuilding building, string prefabName, bool isTransparentDraft = false)
        {
            // Base initialization runs before the cast, and the cast throws InvalidCastException
            // if the building is not an ITileBuilding.
            base.Init(building, prefabName, isTransparentDraft);

            BorealTileBuilding = (ITileBuilding) building;
        }

        public override IEntity GetSpellTarget(ICardData cardData, MissionCard missionCard)
        {
            // The target is the boreal unit standing at this building's Location. It is returned
            // only if the card's play strategy accepts it, otherwise null.
            if (Core.MissionEnvironment.WarriorService.BorealUnits.TryGetValue(Location, out var borealUnit))
            {
                if (missionCard.SpellPlayStrategy.CanPlayOnTarget(cardData, borealUnit))
                {
                    return borealUnit;
                }
            }

            return null;
        }

        public void InitAnimator(Sprite[] sprites)
        {
            // Supplies the animation frames that Activate and Deactivate play or stop.
            _warriorHouseAnimator.Init(sprites);
        }

        public void ActivateHouseAnimation()
        {
            _warriorHouseAnimator.Activate();
        }

        public void DeactivateHouseAnimation()
        {
            _warriorHouseAnimator.Deactivate();
        }

        protected override void ShowInfoWindow()
        {
            // If no boreal unit is found at the building's location, no window is shown.
            if (Core.MissionEnvironment.WarriorService
                .TryGetBorealUnitByLocation(Building.Location, out var borealUnit))
            {
                MainController.Instance.WindowController.TryShowInfoWindow(borealUnit);
            }
        }
    }
}
