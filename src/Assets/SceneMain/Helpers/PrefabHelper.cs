/*
 * Maps unit types to prefab families and finds on-screen objects. It returns the prefab type
 * (warrior, bravator or monster, each as 2D or 3D), the projectile start offset for a facing, and
 * the active 2D prefab belonging to a given unit. GetPrefabType and TryGetUnitPrefab2D list the
 * same unit types per family, so a new unit type must be added to both switches in step. For an
 * unlisted type GetPrefabType throws, while TryGetUnitPrefab2D logs an error and returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Enums;
using SceneMain.Prefabs.Units.Unit2dPrefabs;
using UnityEngine;

namespace SceneMain.Helpers
{
    public static class PrefabHelper
    {
        /// <summary>
        /// is3dPrefab picks the 3D variant of the family; it defaults to 2D.
        /// </summary>
        public static EntityPrefabType GetPrefabType(UnitType unitType, bool is3dPrefab = false)
        {
            switch (unitType)
            {
                case UnitType.Adventurer:
                case UnitType.Mercenary:
                case UnitType.Hatamoto:
                case UnitType.CrystalsBrigand:
                case UnitType.BorealFlatbow:
                case UnitType.BorealStaff:
                case UnitType.BorealWowan:
                case UnitType.BorealWowanVeteran:
                case UnitType.Infantry:
                    return is3dPrefab ? EntityPrefabType.Warrior3d : EntityPrefabType.Warrior2d;

                case UnitType.TriangularOrk:
                case UnitType.SpearOrk:
                case UnitType.RhombusOrk:
                case UnitType.MaceOrk:
                case UnitType.ChampionRhombusOrk:
                case UnitType.ChampionTriangularOrk:
                case UnitType.ChampionSpearOrk:
                case UnitType.ChampionMaceOrk:
                case UnitType.W2RhombusOrk:
                case UnitType.W2SpearOrk:
                case UnitType.W2Medevak:
                case UnitType.W2MaceOrk:
                case UnitType.W2TriangularOrk:
                case UnitType.RegularBravator:
                case UnitType.EliteBravator:
                case UnitType.BravatorFinal:
                    return is3dPrefab ? EntityPrefabType.Bravator3d : EntityPrefabType.Bravator2d;

                case UnitType.Summon:
                    return is3dPrefab ? EntityPrefabType.Monster3d : EntityPrefabType.Monster2d;

                // None and any unlisted type throw instead of falling back to a family.
                case UnitType.None:
                default:
                    throw new ArgumentOutOfRangeException(nameof(unitType), unitType,
                        $"${nameof(UnitTypeExtensions)} - {nameof(UnitTypeExtensions.IsBravator)} - type {unitType} is not specified!");
            }
        }

        /// <summary>
        /// Bow users choose between two offsets, staff users and W2Medevak have one offset per
        /// direction, and every other type shares DefaultUnit.
        /// </summary>
        public static Vector3 GetUnitBulletOffset(UnitType unitType, Direction unitDirection)
        {
            switch (unitType)
            {
                case UnitType.BorealFlatbow:
                case UnitType.BorealWowan:
                    // There are only two variants, and the right-side offset is used when the
                    // animation flips for this direction.
                    return AnimationHelper.IsFlip(unitDirection)
                        ? UiConstants.ArrowShotOffsets.BorealBowRight
                        : UiConstants.ArrowShotOffsets.BorealBowLeft;

                case UnitType.BorealStaff:
                case UnitType.BorealWowanVeteran:
                    // Any direction other than the four listed throws SwitchExpressionException.
                    return unitDirection switch
                    {
                        Direction.Bottom => UiConstants.ArrowShotOffsets.BorealStaffBottom,
                        Direction.Top => UiConstants.ArrowShotOffsets.BorealStaffTop,
                        Direction.Left => UiConstants.ArrowShotOffsets.BorealStaffLeft,
                        Direction.Right => UiConstants.ArrowShotOffsets.BorealStaffRight,
                        _ => throw new SwitchExpressionException(unitDirection)
                    };

                case UnitType.W2Medevak:

                    return unitDirection switch
                    {
                        Direction.Top => UiConstants.ArrowShotOffsets.MedevacTop,
                        Direction.Right => UiConstants.ArrowShotOffsets.MedevacRight,
                        Direction.Bottom => UiConstants.ArrowShotOffsets.MedevacBottom,
                        Direction.Left => UiConstants.ArrowShotOffsets.MedevacLeft,
                        _ => throw new SwitchExpressionException(unitDirection)
                    };

                default:
                    return UiConstants.ArrowShotOffsets.DefaultUnit;
            }
        }

        /// <summary>
        /// Looks only among the currently active entities of the family's container and matches by
        /// unit Id; it returns false when the unit is not active there or its type is unmapped.
        /// </summary>
        public static bool TryGetUnitPrefab2D(IUnit unit, out BaseUnitPrefab2D unitPrefab2D)
        {
            IEnumerable<BaseUnitPrefab2D> containerPrefabs;
            switch (unit.Data.UnitType)
            {
                case UnitType.Adventurer:
                case UnitType.Mercenary:
                case UnitType.Hatamoto:
                case UnitType.CrystalsBrigand:
                case UnitType.BorealFlatbow:
                case UnitType.BorealStaff:
                case UnitType.BorealWowan:
                case UnitType.BorealWowanVeteran:
                case UnitType.Infantry:
                    containerPrefabs = MainController.Instance.WarriorContainer.ActiveEntities;
                    break;
                case UnitType.TriangularOrk:
                case UnitType.SpearOrk:
                case UnitType.RhombusOrk:
                case UnitType.MaceOrk:
                case UnitType.ChampionRhombusOrk:
                case UnitType.ChampionTriangularOrk:
                case UnitType.ChampionSpearOrk:
                case UnitType.ChampionMaceOrk:
                case UnitType.W2RhombusOrk:
                case UnitType.W2SpearOrk:
                case UnitType.W2MaceOrk:
                case UnitType.W2Medevak:
                case UnitType.W2TriangularOrk:
                case UnitType.RegularBravator:
                case UnitType.EliteBravator:
                case UnitType.BravatorFinal:
                    containerPrefabs = MainController.Instance.BravatorContainer.ActiveEntities;
                    break;
                case UnitType.Summon:
                    containerPrefabs = MainController.Instance.MonsterContainer.ActiveEntities;
                    break;
                default:
                    // Unmapped types are logged and continue with a null container, so the method
                    // returns false instead of throwing.
                    Debug.LogError($"Cant get prefab container for {unit.Data.UnitType} unit type");
                    containerPrefabs = null;
                    break;
            }
            
            // A null container yields null through the null-conditional call, and if several
            // prefabs share the Id the first one is returned.
            unitPrefab2D = containerPrefabs?.FirstOrDefault(x => x.Unit.Id == unit.Id);
            return unitPrefab2D != null;
        }
    }
}
