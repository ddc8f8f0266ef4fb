/*
 * Drop processor for spells aimed at a board entity. The constructor resolves the spell target
 * from the drop object and, depending on the spell type, gathers the prefab objects to highlight.
 * Hover then turns a green area effect on or off on those objects, and drop plays the card at the
 * stored location against the stored target. When the card has no spell play strategy or no target
 * is found, the processor cannot drop and hovering does nothing.
 */
using JetBrains.Annotations;
using Core;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Transactions.Spells;
using Bravator.Core.Domain.Units;
using Bravator.Core.Domain.Units.Monster;
using Bravator.Core.Domain.Wonders;
using Bravator.Core.GameData.Enums;
using SceneMain.Helpers;
using SceneMain.Prefabs.Buildings;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs.Interfaces.DropObjects;
using System.Collections.Generic;
using UnityEngine.Pool;

namespace SceneMain.DragDrop.DropProcessors
{
    public class CastTargetSpellDropProcessor : ITargetDropProcessor
    {
        private readonly ICardData _cardData;
        /// <summary>
        /// Null when the card has no spell play strategy or the drop object returns no target;
        /// CanDrop depends only on this.
        /// </summary>
        private readonly IEntity _spellTarget;
        private readonly Point _location;
        /// <summary>
        /// Null when there is nothing to highlight, and empty in some contract cases; the hover
        /// methods guard against null.
        /// </summary>
        private readonly IHighlight[] _highlightObjects;

        public int HitId { get; }

        /// <summary>
        /// Curse spells show the Curse cursor while hovering, and all others show Magic.
        /// </summary>
        public CursorState HoverCursorState => _cardData.IsCurse ? CursorState.Curse : CursorState.Magic;


        public CastTargetSpellDropProcessor(MissionCard missionCard, ICastTargetSpellDropObject dropObject, int hitId)
        {
            HitId = hitId;
            _cardData = missionCard.CardData;
            // _location is set before the highlight lookup because the fortification branch reads
            // it.
            _location = dropObject.Location;

            if (missionCard.SpellPlayStrategy != null)
            {
                _spellTarget = dropObject.GetSpellTarget(_cardData, missionCard);
                _highlightObjects = GetHighlightObject(_spellTarget, missionCard.SpellPlayStrategy.SpellType);
            }
        }

        private IHighlight[] GetHighlightObject(IEntity spellTarget, SpellType spellType)
        {
            // A null target means no highlights, whatever the spell type.
            if (spellTarget == null)
            {
                return null;
            }

            switch (spellType)
            {
                case SpellType.Fortification:
                    return GetHighlightObjectsForFortificationSpell();
                case SpellType.StartContract:
                    return GetHighlightObjectsForStartContractSpell(spellTarget);
                default:
                    return GetHighlightObjectForDefaultSpellType(spellTarget);
            }
        }

        /// <summary>
        /// Highlights every building that FortificationSpell reports as suitable around the drop
        /// location; the target itself is not used here. Each building is looked up by Id in the
        /// building controller, one array entry per building.
        /// </summary>
        private IHighlight[] GetHighlightObjectsForFortificationSpell()
        {
            using PooledObject<HashSet<IBuilding>> suitableBuildingFromPool = CollectionPool<HashSet<IBuilding>, IBuilding>.Get(out HashSet<IBuilding> suitableBuildings);

            // The set comes from the collection pool and goes back to it when the method ends
            // through the using declaration, so only the array copied from it may be returned.
            FortificationSpell.GetSuitableBuildings(_location, MissionEnvironment.MissionDataManager, suitableBuildings);
            if (suitableBuildings.Count == 0)
            {
                return null;
            }

            IHighlight[] highlightObjects = new IHighlight[suitableBuildings.Count];
            int i = 0;
            foreach (IBuilding building in suitableBuildings)
            {
                highlightObjects[i++] = MainController.Instance.BuildingController.Buildings[building.Id];
            }

            return highlightObjects;
        }

        /// <summary>
        /// For a contract spell, highlights the target together with related objects. A player unit
        /// gives its whole squad. A monster gives its squad plus the building of the wonder it
        /// attacks, if that building is in the Build state. A lair gives its building plus the
        /// units among its wonder's targets. Returns an empty array, not null, when no case
        /// matches.
        /// </summary>
        private IHighlight[] GetHighlightObjectsForStartContractSpell(IEntity spellTarget)
        {
            List<IHighlight> highlightObjects = new List<IHighlight>();
            // Cases are tried from top to bottom, so the MonstersLairBuilding case is taken before
            // the general IBuilding one.
            switch (spellTarget)
            {
                case IBravatorUnit bravatorUnit:
                    foreach (IUnit unit in bravatorUnit.Squad.Units)
                    {
                        // Units without a 2D prefab are skipped instead of failing the lookup.
                        if (PrefabHelper.TryGetUnitPrefab2D(unit, out Prefabs.Units.Unit2dPrefabs.BaseUnitPrefab2D prefab))
                        {
                            highlightObjects.Add(prefab);
                        }
                    }

                    break;
                case MonsterUnit monster:
                    foreach (IUnit unit in monster.Squad.Units)
                    {
                        if (PrefabHelper.TryGetUnitPrefab2D(unit, out Prefabs.Units.Unit2dPrefabs.BaseUnitPrefab2D prefab))
                        {
                            highlightObjects.Add(prefab);
                        }
                    }

                    if (monster.AttackWonder is IWonderWithBuilding { Building: { CurrentBuildingState: BuildingState.Build } } wonderWithBuilding)
                    {
                        ISelectableBuildingPrefab prefab = MainController.Instance.BuildingController.Buildings[wonderWithBuilding.Building.Id];
                        highlightObjects.Add(prefab);
                    }

                    break;
                case MonstersLairBuilding monstersLairBuilding:
                    ISelectableBuildingPrefab monstersLairBuildingPrefab = MainController.Instance.BuildingController.Buildings[monstersLairBuilding.Id];
                    highlightObjects.Add(monstersLairBuildingPrefab);

                    foreach (IAttackWonderTarget wonderTarget in monstersLairBuilding.AttackWonder.GetAttackWonderTargets())
                    {
                        if (wonderTarget is IUnit unit && PrefabHelper.TryGetUnitPrefab2D(unit, out Prefabs.Units.Unit2dPrefabs.BaseUnitPrefab2D prefab))
                        {
                            highlightObjects.Add(prefab);
                        }
                    }

                    break;
                case IBuilding building:
                    ISelectableBuildingPrefab buildingPrefab = MainController.Instance.BuildingController.Buildings[building.Id];
                    highlightObjects.Add(buildingPrefab);
                    break;
            }

            return highlightObjects.ToArray();
        }

        /// <summary>
        /// A boreal unit highlights two objects: its boreal building and its 3D unit's mirror. Any
        /// other target gives a one-element array, or null when no highlightable object matches.
        /// </summary>
        private static IHighlight[] GetHighlightObjectForDefaultSpellType(IEntity spellTarget)
        {
            return spellTarget switch
            {
                IBorealUnit unit => new IHighlight[]
                {
                    MainController.Instance.BuildingController.Buildings[unit.BorealBuildingId],
                    MainController.Instance.WarriorContainer.PlayerUnits3d[unit.Id].UnitMirror
                },
                _ => GetHighlightObjectForOtherEntity() is { } highlightObject ? new[] { highlightObject } : null
            };

            IHighlight GetHighlightObjectForOtherEntity()
            {
                // Each entity kind is looked up by Id in its own controller, except circle
                // platforms, which are keyed by location; the first matching pattern wins.
                return spellTarget switch
                {
                    Castle => MainController.Instance.CastleController.Castles[spellTarget.Id],
                    ICampUnit => MainController.Instance.WarriorContainer.PlayerUnits3d[spellTarget.Id].UnitMirror,
                    Bravator.Core.Domain.Camps.ICamp => MainController.Instance.CampsContainer[spellTarget.Id],
                    Road => MainController.Instance.RoadController.Roads[spellTarget.Id],
                    IBuilding => MainController.Instance.BuildingController.Buildings[spellTarget.Id],
                    CirclePlatform circlePlatform => MainController.Instance.CirclePlatformController.Circles[circlePlatform.Location],
                    _ => null
                };
            }
        }

        public bool CanDrop()
        {
            // Acceptance depends only on whether the constructor resolved a target; the card type
            // is not checked here.
            return _spellTarget != null;
        }

        public bool CanHover()
        {
            return false;
        }

        public DropResult Drop()
        {
            // Location and target both come from construction, so the card is played against the
            // entity resolved when the processor was built.
            MainController.Instance.PlayCard(_location, _spellTarget);
            return new DropResult(true, _location);
        }

        public void HoverIn()
        {
            if (_highlightObjects == null)
            {
                return;
            }

            foreach (IHighlight highlightObject in _highlightObjects)
            {
                // Every stored object gets the same green overlay, so a boreal unit's building and
                // mirror light up together.
                highlightObject.TurnAreaEffectOn(UiConstants.Colours.Overlay.Green);
            }
        }

        public void HoverOut()
        {
            if (_highlightObjects == null)
            {
                return;
            }

            foreach (IHighlight highlightObject in _highlightObjects)
            {
                // Objects whose IsDisposing is set are skipped when turning the effect off.
                if (!highlightObject.IsDisposing)
                {
                    highlightObject.TurnAreaEffectOff();
                }
            }
        }
    }
}
