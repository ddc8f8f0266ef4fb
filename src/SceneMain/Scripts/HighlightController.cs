/*
 * Shows visual feedback on map objects when the player selects something or picks a card:
 * outlines, coloured overlays, sprite transparency, tints and tower range indicators. The instance
 * helpers record each effect they turn on in one of four lists, and range indicators come from a
 * pooled container, so the matching clear method can undo them. Clear resets outlines, overlays,
 * transparency and ranges, but leaves hover outlines to ClearHoverItems and tints to
 * ClearColoredItems. Domain objects are mapped to their prefabs through the dictionaries held by
 * MainController.Instance's controllers, while game state comes from MissionEnvironment services.
 * Castle, building and tower selection call Clear before drawing; HighlightOnCardSelected adds to
 * what is already shown, except on its rune path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Constants;
using Enums;
using Core;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Camps;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Wonders;
using Bravator.Core.Extensions;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using SceneMain.Containers;
using SceneMain.Helpers;
using SceneMain.Prefabs;
using SceneMain.Prefabs.Buildings;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs.Units.Unit2dPrefabs;
using UnityEngine;
using Utils.Extensions;
using Utils.UtilComponents;

namespace SceneMain
{
    public class HighlightController
    {
        /// <summary>
        /// Shared instance used by callers to reach this controller; nothing here assigns it.
        /// </summary>
        public static HighlightController Instance;

        /// <summary>
        /// Undoes every effect recorded in the outlined and alpha lists, returns the pooled range
        /// indicators and clears the area view. Hover outlines and tinted items are not touched
        /// here.
        /// </summary>
        public void Clear()
        {
            // An item can appear more than once, for example when it got both an outline and an
            // overlay, so it is switched off once per entry.
            foreach (var item in _outlinedItems)
            {
                // Items already being disposed are skipped so no effect call reaches an object
                // that is going away; they are still dropped from the list below.
                if (!item.IsDisposing)
                {
                    // Both effects are switched off because the list mixes items that got an
                    // outline with items that got an overlay.
                    item.TurnAreaEffectOff();
                    item.TurnSelectedEffectOff();
                }
            }

            _outlinedItems.Clear();

            foreach (var item in _alphaItems)
            {
                // Restores full opacity for castle parts and towers that were faded by
                // CastleTurnTransparencyOn.
                TurnTransparencyOff(item);
            }

            _alphaItems.Clear();

            ClearRanges();

            AreaViewController.Instance.Clear();
        }

        /// <summary>
        /// Removes only outlines that were added with hover set to true, so hover feedback can be
        /// refreshed without dropping the selection highlight.
        /// </summary>
        public void ClearHoverItems()
        {
            foreach (var item in _hoverOutlineItems)
            {
                if (!item.IsDisposing)
                {
                    item.TurnSelectedEffectOff();
                }
            }

            _hoverOutlineItems.Clear();
        }

        /// <summary>
        /// Resets every tint applied through ChangeColor, for example by ChangeCastleColor, then
        /// forgets those items.
        /// </summary>
        public void ClearColoredItems()
        {
            foreach (var item in _coloringItems)
            {
                item.ResetColor();
            }

            _coloringItems.Clear();
        }

        /// <summary>
        /// Takes a range indicator from the pool, or creates one through the tower controller
        /// factory, and parents it to the tower so it follows its position.
        /// </summary>
        private BuildingHighlightComponent ShowTowerRange(TowerPrefab tower)
        {
            var creator = _rangeItems.ActivateItem(
                () => MainController.Instance.TowerController.CreateTowerRangePrefab(),
                null);
            creator.transform.SetParent(tower.transform);
            // The scale is three times the tower's range radius on all axes except z, which gets
            // the radius alone. For a radius of 2 the scale is (6, 6, 2).
            creator.transform.localScale = new Vector3(3f, 3f, 1f) * tower.Tower
                .GetAttributeValue<float>(AttributeEnum.RangeRadius);
            // Applied after parenting, so the indicator sits centred on the tower.
            creator.transform.localPosition = Vector3.zero;

            return creator;
        }

        private void ClearRanges()
        {
            _rangeItems.Clear();
        }

        /// <summary>
        /// Only clears the tile zone highlighting; outlines drawn when the card was selected stay
        /// until Clear is called.
        /// </summary>
        public void ClearHighlightOnCardDeselected()
        {
            MainController.Instance.TileController.ClearZone();
        }

        /// <summary>
        /// Picks the highlight for the card's type; at most one branch runs. The trade highlight at
        /// the end runs for every card type.
        /// </summary>
        public void HighlightOnCardSelected(MissionCard missionCard)
        {
            var card = missionCard.CardData;
            if (card.CardType == CardType.TowerUpgrade)
            {
                // Outlines in green every castle that the helper returns for an all-tower upgrade
                // card.
                var castles = CardPlayHelper.GetCastleForAllTowerCard(MissionEnvironment.CastleService);
                foreach (var castle in castles)
                {
                    HighlightOutlineCastle(castle, OutlineChannels.Green, false);
                }
            }
            else if (card.CardType == CardType.EntityToSpawn || card.CardType == CardType.Creature)
            {
                // Creature and spawn cards share one path that works from their spawn target
                // types.
                HighlightOnSpawnCardSelected(card.CardSpawnTargets.ToList());
            }
            else if (card.CardType == CardType.Tile)
            {
                HighlightOnTileCardSelected(missionCard, card);
            }
            else if (card.CardType == CardType.Rune)
            {
                // This path calls Clear first, so earlier highlights disappear. The trade outlines
                // added afterwards survive because they are drawn later.
                HighlightByRune(card.RuneCode);
            }
            else if (card.CardType == CardType.ReplaceTower)
            {
                HighlightTowersToReplace(card.SpawnObjectCode);
            }
            else if (card.CardType.IsSpell()
                && missionCard.SpellPlayStrategy != null
                && card.CardSpawnTargets.Any())
            {
                HighlightOutlineBySpellCard(card, missionCard.SpellPlayStrategy);
            }

            // Outlines buildings that can trade this card, whatever branch ran above.
            HighlightForCardTrade(missionCard);
        }

        /// <summary>
        /// Frames the card's suitable tiles and, when the tile or one of its buildings affects
        /// zones, reveals every influence zone.
        /// </summary>
        private static void HighlightOnTileCardSelected(MissionCard missionCard, ICardData card)
        {
            var locations = CardPlayHelper.GetSuitableLocations(
                card,
                MissionEnvironment.MissionDataManager,
                MissionEnvironment.NomadLandService);
            // The same locations are framed either way. Only the frame colour tells the player
            // whether the card can be played right now.
            if (missionCard.CanPlay)
            {
                MainController.Instance.TileController.HighlightSuitableLocations(
                    locations,
                    UiConstants.Colours.SuitableTileFrame);
            }
            else
            {
                MainController.Instance.TileController.HighlightSuitableLocations(
                    locations,
                    UiConstants.Colours.NonSuitableTileFrame);
            }

            // Cards that interact with zones show all zones right away and skip the building check
            // below.
            if (card.HasZoneInteraction)
            {
                MainController.Instance.TileController.ShowAllInfluenceZones();
                return;
            }

            var tileModel = GameDataManager.Instance.Tiles.GetItem(card.Code);
            // Looks at each building the tile model places. The first one with a zone size or an
            // area aura reveals the zones, and the break stops the zones from being shown again
            // for later buildings.
            foreach (var buildingData in tileModel.Buildings)
            {
                var buildingModel = GameDataManager.Instance.Buildings.GetItem(buildingData.BuildingCode);
                if (card.HasZoneInteraction
                    || BuildingHasZoneRange(buildingModel)
                    || BuildingHasZoneAura(buildingModel))
                {
                    MainController.Instance.TileController.ShowAllInfluenceZones();
                    break;
                }
            }
        }

        /// <summary>
        /// True only for a building model whose area effect perk exists and belongs to the
        /// AreaAuraBonus category. An empty or missing perk code gives false without any lookup.
        /// </summary>
        private static bool BuildingHasZoneAura(IBuildingModel building)
        {
            return !string.IsNullOrEmpty(building.AreaEffectPerkCode)
                   && GameDataManager.Instance.Perks.GetItem(building.AreaEffectPerkCode).PerkCategory
                       == PerkCategory.AreaAuraBonus;
        }

        /// <summary>
        /// Overload for live entities: a zone range counts when the ZoneSize attribute differs from
        /// its default value.
        /// </summary>
        private static bool BuildingHasZoneRange(IEntityWithAttributes entity)
        {
            return !entity.IsValueDefault(AttributeEnum.ZoneSize);
        }

        /// <summary>
        /// Overload for static models: a missing ZoneSize attribute falls back to -1 and gives
        /// false. A stored base value of 0 or more gives true, so a value of 0 still counts as
        /// having a zone.
        /// </summary>
        private static bool BuildingHasZoneRange(IEntityWithAttributesModel building)
        {
            return (building.Attributes.FirstOrDefault(x => x.AttributeCode == AttributeEnum.ZoneSize)?.BasicValue
                    ?? -1f)
                >= 0f;
        }

        /// <summary>
        /// Shows what a selected castle covers: a yellow range circle around each tower and a
        /// yellow outline on all of its parts and towers.
        /// </summary>
        public void HighlightCastleSelect(Castle castle)
        {
            Clear();
            foreach (var tower in castle.Towers)
            {
                var towerPrefab = MainController.Instance.TowerController.Towers[tower.Id];
                var rangeHighlight = ShowTowerRange(towerPrefab);
                // The range indicator is added to the outlined list here, so Clear turns it off
                // along with the rest.
                TurnAreaEffectOn(rangeHighlight, UiConstants.Colours.Overlay.Yellow);
            }

            HighlightOutlineCastle(castle, OutlineChannels.Yellow, false);
        }

        /// <summary>
        /// Redraws the selection for a building: a yellow outline, its area effect if it provides
        /// one, its influence zone if it has a zone size, and its boreal or holiday area.
        /// </summary>
        public void HighlightBuildingSelect(BaseBuildingPrefab buildingPrefab, IBuilding building)
        {
            Clear();
            TurnSelectedEffectOn(buildingPrefab, OutlineChannels.Yellow);
            // The IBuilding instance is passed as the provider building, so the helper can work
            // from the live building and not only the codes.
            if (building is IAreaEffectProvider builder && builder.AreaEffect != null)
            {
                HighlightBuildingAreaEffect(building.Location, builder, building);
            }

            // This resolves to the live-entity overload, so the zone check uses the building's
            // current attributes.
            if (BuildingHasZoneRange(building))
            {
                var zone = MissionEnvironment.MissionDataManager.InfluenceZones.GetZoneByLocation(building.Location);
                MainController.Instance.TileController.ShowInfluenceZone(zone);
            }

            // Boreal takes priority: a model flagged both boreal and holiday only shows the boreal
            // area.
            if (building.BuildingModel.HasBoreal)
            {
                var area = AreaEffectHelper.GetBorealAreaEffect(building.Location);
                ShowAreEffect(area);
            }
            else if (building.BuildingModel.IsHoliday)
            {
                var area = AreaEffectHelper.GetHolidayAreaEffect(building.Location, MissionEnvironment.NomadLandService);
                ShowAreEffect(area);
            }
        }

        /// <summary>
        /// Besides the usual reset, this also clears the zone area effect that building selection
        /// can leave on the tiles.
        /// </summary>
        public void ClearBuildingSelect()
        {
            Clear();
            
            MainController.Instance.TileController.ClearZoneAreaEffect();
        }
        
        /// <summary>
        /// Previews the effect of a building that has not been placed yet, at the given location.
        /// </summary>
        public void HighlightBuildingDraft(
            Point location,
            IBuildingModel buildingModel,
            MissionCard missionCard)
        {
            // A model-defined perk or buff effect wins; when either code is set, the card's spells
            // are not previewed.
            if (!string.IsNullOrEmpty(buildingModel.AreaEffectPerkCode)
                || !string.IsNullOrEmpty(buildingModel.AreaEffectBuffCode))
            {
                HighlightBuildingAreaEffect(location, buildingModel);
                return;
            }

            // With no model effect, the card's spells decide the area. A null or empty spell array
            // shows nothing.
            if (missionCard.CardData.Spells != null && missionCard.CardData.Spells.Length > 0)
            {
                var areaEffect = AreaEffectHelper.GetAreaEffect(
                    location,
                    missionCard.CardData.Spells,
                    GlobalScope.GameDataManager,
                    MissionEnvironment.MissionDataManager);
                if (areaEffect != null)
                {
                    // This goes straight to the square display, without the area type switch that
                    // ShowAreEffect applies.
                    ShowSquareAreaEffect(areaEffect);
                }
            }
        }

        /// <summary>
        /// Builds the area from a live provider's effect. When it has no perk, the perk code passed
        /// on is null and the buff code alone drives the result.
        /// </summary>
        private void HighlightBuildingAreaEffect(Point location, IAreaEffectProvider provider, IBuilding providerBuilding = null)
        {
            var perkCode = provider.AreaEffect.Perk?.Code;
            var buffCode = provider.AreaEffect.BuffCode;
            var areaEffect = AreaEffectHelper.GetAreaEffect(
                location,
                perkCode,
                buffCode,
                providerBuilding,
                MissionEnvironment.MissionDataManager,
                MissionEnvironment.CastleService,
                MissionEnvironment.WarriorService);
            ShowAreEffect(areaEffect);
        }
        
        /// <summary>
        /// Same as the provider overload, but takes the perk and buff codes straight from the
        /// building model, so it also works for buildings that are not placed yet.
        /// </summary>
        public void HighlightBuildingAreaEffect(Point location, IBuildingModel buildingModel, IBuilding providerBuilding = null)
        {
            var perkCode = buildingModel.AreaEffectPerkCode;
            var buffCode = buildingModel.AreaEffectBuffCode;
            var areaEffect = AreaEffectHelper.GetAreaEffect(
                location,
                perkCode,
                buffCode,
                providerBuilding,
                MissionEnvironment.MissionDataManager,
                MissionEnvironment.CastleService,
                MissionEnvironment.WarriorService);
            ShowAreEffect(areaEffect);
        }
        
        /// <summary>
        /// Routes an area view to the display that matches its shape. A null view shows nothing,
        /// and an area type missing from the switch throws ArgumentOutOfRangeException.
        /// </summary>
        private void ShowAreEffect(AreaEffectView areaEffect)
        {
            if (areaEffect != null)
            {
                switch (areaEffect.AreaType)
                {
                    case AreaType.Square3X3:
                    case AreaType.Road:
                    case AreaType.Road5X5:
                        ShowSquareAreaEffect(areaEffect);
                        break;
                    case AreaType.Circle:
                        // Circular areas reuse the tile controller's influence zone display on the
                        // view's locations, not the area view controller.
                        MainController.Instance.TileController.ShowInfluenceZone(areaEffect.Locations);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Draws the area on the map, then gives a green overlay and a green outline to every
        /// building, castle, camp and boreal camp that the area reaches.
        /// </summary>
        private void ShowSquareAreaEffect(AreaEffectView areaEffectView)
        {
            AreaViewController.Instance.ShowArea(areaEffectView);

            foreach (var buildingId in areaEffectView.Buildings)
            {
                var buildingPrefab = MainController.Instance.BuildingController.Buildings[buildingId];
                TurnAreaEffectOn(buildingPrefab, UiConstants.Colours.Overlay.Green);
                TurnSelectedEffectOn(buildingPrefab, OutlineChannels.Green);
            }

            // A castle is highlighted as a whole: every part and every tower, not just the ones
            // inside the area.
            foreach (var castleId in areaEffectView.Castles)
            {
                var castle = MissionEnvironment.CastleService.Castles[castleId];
                foreach (var part in castle.CastleParts)
                {
                    var partPrefab = MainController.Instance.CastleController.CastleParts2D[part.Id];
                    TurnAreaEffectOn(partPrefab, UiConstants.Colours.Overlay.Green);
                    TurnSelectedEffectOn(partPrefab, OutlineChannels.Green);
                }

                foreach (var tower in MissionEnvironment.CastleService.Castles[castleId].Towers)
                {
                    var towerPrefab = MainController.Instance.TowerController.Towers[tower.Id];
                    TurnAreaEffectOn(towerPrefab, UiConstants.Colours.Overlay.Green);
                    TurnSelectedEffectOn(towerPrefab, OutlineChannels.Green);
                }
            }

            foreach (var camp in areaEffectView.Camps)
            {
                // Camps are matched to their prefab by comparing the Camp object. First throws if
                // no active prefab holds that camp.
                var campPrefab = MainController.Instance.CampsContainer.ActiveEntities.First(x => x.Camp == camp);
                TurnAreaEffectOn(campPrefab, UiConstants.Colours.Overlay.Green);
                TurnSelectedEffectOn(campPrefab, OutlineChannels.Green);
            }

            // A boreal camp is shown as two objects, its building and the mirror of its unit, so
            // both get the overlay and the outline.
            foreach (var camp in areaEffectView.BorealCamps)
            {
                var buildingPrefab = MainController.Instance.BuildingController.Buildings[camp.BorealBuilding.Id];
                TurnAreaEffectOn(buildingPrefab, UiConstants.Colours.Overlay.Green);
                TurnSelectedEffectOn(buildingPrefab, OutlineChannels.Green);
                
                var unitPrefab = MainController.Instance.WarriorContainer.PlayerUnits3d[camp.Unit.Id].UnitMirror;
                TurnAreaEffectOn(unitPrefab, UiConstants.Colours.Overlay.Green);
                TurnSelectedEffectOn(unitPrefab, OutlineChannels.Green);
            }
        }

        /// <summary>
        /// Contract-starting spells outline every attackable target; other spells outline only the
        /// targets their strategy accepts.
        /// </summary>
        private void HighlightOutlineBySpellCard(ICardData cardData, ISpellPlayStrategy spellPlayStrategy)
        {
            if (spellPlayStrategy.SpellType == SpellType.StartContract)
            {
                HighlightOutlineByStartContractSpellCard();
                return;
            }

            HighlightOutlineByDefaultSpellCard(cardData, spellPlayStrategy);
        }

        /// <summary>
        /// Outlines the targets of every wonder, then every target in the observer's list of all
        /// targets.
        /// </summary>
        private void HighlightOutlineByStartContractSpellCard()
        {
            foreach (var wonder in MissionEnvironment.WonderService.Wonders)
            {
                if (wonder is IAttackWonder attackWonder)
                {
                    foreach (var wonderTarget in attackWonder.GetAttackWonderTargets())
                    {
                        HighlightWonderTarget(wonderTarget);
                    }

                    // The continue keeps an attack wonder from also being handled as a collectable
                    // wonder.
                    continue;
                }

                if (wonder is ICollectableWonder collectableWonder)
                {
                    HighlightWonderTarget(collectableWonder.Target);
                }
            }

            // Only units and monster lair buildings can be outlined. Any other target type is
            // logged as an error and skipped, so one bad entry does not stop the loop.
            foreach (var attackTarget in MissionEnvironment.TargetObserver.AllBravatorTargets)
            {
                if (attackTarget is IUnit unit)
                {
                    // Units without a 2D prefab are skipped without a log entry.
                    if (PrefabHelper.TryGetUnitPrefab2D(unit, out var unitPrefab2D))
                    {
                        TurnSelectedEffectOn(unitPrefab2D, OutlineChannels.Green);
                    }
                }
                else if (attackTarget is MonstersLairBuilding lairBuilding)
                {
                    // TryGetValue lets a lair with no prefab be skipped instead of throwing.
                    if (MainController.Instance.BuildingController.Buildings.TryGetValue(
                        lairBuilding.Id,
                        out var lairPrefab))
                    {
                        TurnSelectedEffectOn(lairPrefab, OutlineChannels.Green);
                    }
                }
                else
                {
                    Debug.LogError(
                        ($"HighlightController - HighlightOutlineByStartContractSpellCard: target type={attackTarget.GetType().Name} is not supported!"));
                }
            }
        }

        /// <summary>
        /// Outlines a wonder target in green when it is a unit with a 2D prefab or a building. Any
        /// other target type is ignored.
        /// </summary>
        private void HighlightWonderTarget(IWonderTarget wonderTarget)
        {
            if (wonderTarget is IUnit unit)
            {
                if (PrefabHelper.TryGetUnitPrefab2D(unit, out var unitPrefab2D))
                {
                    TurnSelectedEffectOn(unitPrefab2D, OutlineChannels.Green);
                }
            }
            else if (wonderTarget is IBuilding building)
            {
                // Unlike units, buildings are looked up by the indexer, so this expects every
                // building target to have a prefab.
                var buildingPrefab = MainController.Instance.BuildingController.Buildings[building.Id];
                TurnSelectedEffectOn(buildingPrefab, OutlineChannels.Green);
            }
        }

        /// <summary>
        /// Handles each target type the card lists in its own independent block, so a card listing
        /// several types outlines all of them. Each candidate must pass the strategy's
        /// CanPlayOnTarget first.
        /// </summary>
        private void HighlightOutlineByDefaultSpellCard(ICardData cardData, ISpellPlayStrategy spellPlayStrategy)
        {
            if (cardData.CardSpawnTargets.Contains(EntityType.Road))
            {
                foreach (var road in MissionEnvironment.MissionDataManager.Roads.Values)
                {
                    if (!spellPlayStrategy.CanPlayOnTarget(cardData, road))
                    {
                        continue;
                    }

                    HighlightOutlineRoad(road, OutlineChannels.Green, false);
                }
            }

            if (cardData.CardSpawnTargets.Contains(EntityType.Camp))
            {
                foreach (var camp in MainController.Instance.CampsContainer.ActiveEntities)
                {
                    if (!spellPlayStrategy.CanPlayOnTarget(cardData, camp.Camp))
                    {
                        continue;
                    }

                    HighlightOutlineCamp(camp, OutlineChannels.Green);
                }

                // Boreal camps count as camps for targeting. The check runs against the camp's
                // unit, and a passing camp outlines both the unit mirror and the boreal building.
                foreach (var borealCampKvp in MissionEnvironment.WarriorService.BorealCamps)
                {
                    var camp = borealCampKvp.Value;
                    if (!spellPlayStrategy.CanPlayOnTarget(cardData, camp.Unit))
                    {
                        continue;
                    }

                    var unitPrefab2D = MainController.Instance.WarriorContainer.PlayerUnits3d[camp.Unit.Id].UnitMirror;
                    TurnSelectedEffectOn(unitPrefab2D, OutlineChannels.Green);

                    var buildingPrefab = MainController.Instance.BuildingController.Buildings[camp.BorealBuilding.Id];
                    TurnSelectedEffectOn(buildingPrefab, OutlineChannels.Green);
                }
            }

            if (cardData.CardSpawnTargets.Contains(EntityType.Castle))
            {
                foreach (var castleTarget in MissionEnvironment.CastleService.Castles.Values)
                {
                    if (!spellPlayStrategy.CanPlayOnTarget(cardData, castleTarget))
                    {
                        continue;
                    }

                    HighlightOutlineCastle(castleTarget, OutlineChannels.Green, false);
                }
            }

            if (cardData.CardSpawnTargets.Contains(EntityType.Building))
            {
                foreach (var buildingData in MissionEnvironment.MissionDataManager.Buildings.Values)
                {
                    if (!spellPlayStrategy.CanPlayOnTarget(cardData, buildingData))
                    {
                        continue;
                    }

                    var buildingPrefab = MainController.Instance.BuildingController.Buildings[buildingData.Id];
                    TurnSelectedEffectOn(buildingPrefab, OutlineChannels.Green);
                }
            }

            if (cardData.CardSpawnTargets.Contains(EntityType.CastleBuilding))
            {
                // Castle buildings come from their own collection, so they are checked separately
                // from ordinary buildings.
                foreach (var buildingData in MissionEnvironment.MissionDataManager.BuildingCastles)
                {
                    if (!spellPlayStrategy.CanPlayOnTarget(cardData, buildingData.Value))
                    {
                        continue;
                    }

                    var buildingPrefab = MainController.Instance.BuildingController.Buildings[buildingData.Value.Id];
                    TurnSelectedEffectOn(buildingPrefab, OutlineChannels.Green);
                }
            }

            if (cardData.CardSpawnTargets.Contains(EntityType.CirclePlatform))
            {
                foreach (var circlePlatform in MissionEnvironment.CircleService.CirclePlatforms)
                {
                    if (!spellPlayStrategy.CanPlayOnTarget(cardData, circlePlatform.Value))
                    {
                        continue;
                    }

                    var platformPrefab =
                        MainController.Instance.CirclePlatformController.Circles[circlePlatform.Value.Location];
                    TurnSelectedEffectOn(platformPrefab, OutlineChannels.Green);
                }
            }
        }

        /// <summary>
        /// Clears all current highlights, then outlines in green whatever the rune can be applied
        /// to.
        /// </summary>
        private void HighlightByRune(string runeCode)
        {
            Clear();

            var targetItems = CardPlayHelper.GetTargetItemForRune(
                GameDataManager.Instance.Runes[runeCode],
                MissionEnvironment.MissionDataManager,
                MissionEnvironment.CastleService);
            foreach (var item in targetItems)
            {
                // Only castles, camps and castle buildings are handled; other target types
                // returned by the helper are skipped.
                switch (item)
                {
                    case Castle castleTarget:
                        HighlightOutlineCastle(castleTarget, OutlineChannels.Green, false);
                        break;
                    case Camp campTarget:
                        // Here a camp prefab is found by location, not by camp object; First
                        // throws if no active prefab is at that location.
                        var campPrefab = MainController
                            .Instance
                            .CampsContainer
                            .ActiveEntities
                            .First(x => x.Location == campTarget.Location);
                        TurnSelectedEffectOn(campPrefab, OutlineChannels.Green);
                        break;
                    case BuildingCastle buildingCastleTarget:
                        var buildingPrefab = MainController.Instance.BuildingController.Buildings[buildingCastleTarget.Id];
                        TurnSelectedEffectOn(buildingPrefab, OutlineChannels.Green);
                        break;
                }
            }
        }

        /// <summary>
        /// Outlines in green every building that reports it can trade the given card. These
        /// outlines go into the outlined list, so Clear removes them.
        /// </summary>
        private void HighlightForCardTrade(MissionCard card)
        {
            foreach (var building in MissionEnvironment.MissionDataManager.Buildings.Values)
            {
                if (!building.CanTradeCard(card))
                {
                    continue;
                }

                var buildingPrefab = MainController.Instance.BuildingController.Buildings[building.Id];
                TurnSelectedEffectOn(buildingPrefab, OutlineChannels.Green);
            }
        }

        /// <summary>
        /// Marks one trade building with a green outline and a yellow overlay; both are recorded
        /// for Clear.
        /// </summary>
        public void HighlightBuildingForTrade(Guid buildingId)
        {
            var buildingPrefab = MainController.Instance.BuildingController.Buildings[buildingId];
            TurnSelectedEffectOn(buildingPrefab, OutlineChannels.Green);
            TurnAreaEffectOn(buildingPrefab, UiConstants.Colours.Overlay.Yellow);
        }

        /// <summary>
        /// Static, so it switches both effects off directly and does not touch the recorded lists.
        /// The building stays listed until the next Clear.
        /// </summary>
        public static void ClearHighlightBuildingForTrade(Guid buildingId)
        {
            var buildingPrefab = (IHighlight)MainController.Instance.BuildingController.Buildings[buildingId];
            buildingPrefab.TurnSelectedEffectOff();
            buildingPrefab.TurnAreaEffectOff();
        }

        /// <summary>
        /// Gives every part of the road a yellow overlay, recorded for Clear.
        /// </summary>
        public void HighlightOverlayRoad(Road road)
        {
            foreach (var part in road.RoadParts)
            {
                var partPrefab = MainController.Instance.RoadController.RoadParts[part.Id];
                TurnAreaEffectOn(partPrefab, UiConstants.Colours.Overlay.Yellow);
            }
        }

        /// <summary>
        /// Switches the overlay off directly on each part, without touching the recorded lists.
        /// </summary>
        private void ClearOverlayRoad(Road road)
        {
            foreach (var part in road.RoadParts)
            {
                var partPrefab = MainController.Instance.RoadController.RoadParts[part.Id];
                partPrefab.TurnAreaEffectOff();
            }
        }

        /// <summary>
        /// Outlines every road part. With hover set, the parts go into the hover list, so
        /// ClearHoverItems removes them instead of Clear.
        /// </summary>
        public void HighlightOutlineRoad(Road road, OutlineChannels channelCode, bool hover, Color32? outlineColor = null)
        {
            foreach (var part in road.RoadParts)
            {
                var partPrefab = MainController.Instance.RoadController.RoadParts[part.Id];
                TurnSelectedEffectOn(partPrefab, channelCode, hover, outlineColor);
            }
        }

        /// <summary>
        /// Outlines every squad member that has a 2D prefab. The selected unit, matched by Id, gets
        /// yellow; the others get a grey outline on the reserved channel with extra culling layers.
        /// </summary>
        public void HighlightSquad(ISquad squad, IUnit selectedUnit = null)
        {
            foreach (var unit in squad.Aims)
            {
                // The cast assumes every aim of the squad is an IUnit.
                if (PrefabHelper.TryGetUnitPrefab2D((IUnit)unit, out var unitPrefab2D))
                {
                    if (selectedUnit != null && unit.Id == selectedUnit.Id)
                    {
                        TurnSelectedEffectOn(unitPrefab2D, OutlineChannels.Yellow);
                    }
                    else
                    {
                        TurnSelectedEffectOn(unitPrefab2D, OutlineChannels.Reserved, false, Color.gray,
                            UiConstants.OutlineLayers.SquadSelectCullingLayersMask);
                    }
                }
            }
        }

        /// <summary>
        /// Shows a green overlay on the building a rune is being dragged over; the overlay is
        /// recorded for Clear.
        /// </summary>
        public void HighlightBuildingForRuneDrop(Guid buildingId)
        {
            var buildingPrefab = MainController.Instance.BuildingController.Buildings[buildingId];
            TurnAreaEffectOn(buildingPrefab, UiConstants.Colours.Overlay.Green);
        }

        /// <summary>
        /// Static counterpart that switches the overlay off directly; the list entry stays until
        /// Clear.
        /// </summary>
        public static void ClearHighlightBuildingForRuneDrop(Guid buildingId)
        {
            var buildingPrefab = (IHighlight)MainController.Instance.BuildingController.Buildings[buildingId];
            buildingPrefab.TurnAreaEffectOff();
        }

        public void HighlightCastleForRuneDrop(Castle castle)
        {
            HighlightOverlayCastle(castle, UiConstants.Colours.Overlay.Green);
        }

        /// <summary>
        /// Static, so it switches the overlay off on every part and tower directly without touching
        /// the recorded lists.
        /// </summary>
        public static void ClearOverlayCastle(Castle castle)
        {
            foreach (var part in castle.CastleParts)
            {
                var partPrefab = MainController.Instance.CastleController.CastleParts2D[part.Id];
                partPrefab.TurnAreaEffectOff();
            }

            foreach (var tower in castle.Towers)
            {
                var towerPrefab = MainController.Instance.TowerController.Towers[tower.Id];
                towerPrefab.TurnAreaEffectOff();
            }
        }

        /// <summary>
        /// Selecting a tower draws its range, fades the rest of its castle, and keeps the tower
        /// itself opaque and outlined.
        /// </summary>
        public void HighlightTowerSelect(TowerPrefab towerPrefab)
        {
            Clear();

            var rangeHighlight = ShowTowerRange(towerPrefab);
            TurnAreaEffectOn(rangeHighlight, UiConstants.Colours.Overlay.Yellow);

            var castle = towerPrefab.Tower.Castle;
            // The whole castle, tower included, gets a semi-transparent overlay and the alpha from
            // the game settings.
            HighlightOverlayCastle(castle, UiConstants.Colours.Overlay.SemiTransparent);
            CastleTurnTransparencyOn(castle, GameDataManager.Instance.Settings.CastleSpriteAlpha);

            TurnSelectedEffectOn(towerPrefab, OutlineChannels.Yellow);
            TurnAreaEffectOn(towerPrefab, UiConstants.Colours.White);
            // This must come after the castle fade. In the other order the selected tower would
            // stay transparent with the rest of the castle.
            TurnTransparencyOff(towerPrefab.Tower);
        }

        /// <summary>
        /// Outlines a single camp on the given channel; the outline is recorded for Clear.
        /// </summary>
        public void HighlightOutlineCamp(IHighlight camp, OutlineChannels channelCode)
        {
            TurnSelectedEffectOn(camp, channelCode);
        }

        /// <summary>
        /// Outlines every active camp in green, whether or not a card can target it.
        /// </summary>
        private void HighlightAllCamp()
        {
            foreach (var campPrefab in MainController.Instance.CampsContainer.ActiveEntities)
            {
                TurnSelectedEffectOn(campPrefab, OutlineChannels.Green);
            }
        }

        /// <summary>
        /// Highlight place for spawn target
        /// </summary>
        private void HighlightOnSpawnCardSelected(List<EntityType> targets)
        {
            // A card without spawn targets gets no highlight at all, not even tile frames.
            if (!targets.Any())
            {
                return;
            }

            if (targets.Contains(EntityType.Camp))
            {
                HighlightAllCamp();
            }

            // The tiles are taken from the card currently selected in the hand, looked up by its
            // id, not from the targets list. No hand selection means no tile frames.
            if (MainController.Instance.CurrentlySelectedHandCardGuid.HasValue)
            {
                var card = MissionEnvironment.MissionDataManager
                    .MissionCards[MainController.Instance.CurrentlySelectedHandCardGuid.Value];
                var location = CardPlayHelper.GetSuitableLocations(
                    card.CardData,
                    MissionEnvironment.MissionDataManager,
                    MissionEnvironment.NomadLandService);
                // Same frames as for tile cards: the colour shows whether the card can be played
                // now.
                if (card.CanPlay)
                {
                    MainController.Instance.TileController.HighlightSuitableLocations(
                        location,
                        UiConstants.Colours.SuitableTileFrame);
                }
                else
                {
                    MainController.Instance.TileController.HighlightSuitableLocations(
                        location,
                        UiConstants.Colours.NonSuitableTileFrame);
                }
            }
        }

        /// <summary>
        /// Tints every part and tower of the castle. The items are recorded for ClearColoredItems;
        /// Clear does not reset them.
        /// </summary>
        public void ChangeCastleColor(Castle castle, Color color)
        {
            foreach (var part in castle.CastleParts)
            {
                var partPrefab = MainController.Instance.CastleController.CastleParts2D[part.Id];
                ChangeColor(partPrefab, color);
            }

            foreach (var tower in castle.Towers)
            {
                var towerPrefab = MainController.Instance.TowerController.Towers[tower.Id];
                ChangeColor(towerPrefab, color);
            }
        }

        /// <summary>
        /// glow animation
        /// </summary>
        public void AnimatedHighlightByRuneSelectedCastle(string runeCode)
        {
            // Converts the current mouse position with the 2D camera controller and plays the rune
            // effect for the given code at the result.
            Vector2 screenCoordinates = MainController.Instance.Camera2DController.GetWorldToScreenPoint(
                Input.mousePosition);
            MainController.Instance.RuneEffect.PlayEffect(screenCoordinates, runeCode);
        }

        /// <summary>
        /// Works in two passes. The first collects every tower that can be replaced by the given
        /// code and fades each castle holding at least one. The second restores and highlights just
        /// those towers.
        /// </summary>
        private void HighlightTowersToReplace(string towerSpawnObjectCode)
        {
            var towerIds = new List<Guid>();

            foreach (var castle in MissionEnvironment.CastleService.Castles.Values)
            {
                var hasTarget = false;
                foreach (var tower in castle.Towers)
                {
                    if (!tower.CanBeReplaced(towerSpawnObjectCode))
                    {
                        continue;
                    }

                    hasTarget = true;
                    towerIds.Add(tower.Id);
                }

                // Castles with no eligible tower keep full opacity.
                if (hasTarget)
                {
                    CastleTurnTransparencyOn(castle, GameDataManager.Instance.Settings.CastleSpriteAlpha);
                }
            }

            // The towers are handled after all the fading. Each castle fade also covers its own
            // towers, so restoring them earlier would be undone.
            foreach (var towerId in towerIds)
            {
                var towerPrefab = MainController.Instance.TowerController.Towers[towerId];
                TurnSelectedEffectOn(towerPrefab, OutlineChannels.Green);
                TurnAreaEffectOn(towerPrefab, UiConstants.Colours.Overlay.Green);
                TurnTransparencyOff(towerPrefab.Tower);
            }
        }

        /// <summary>
        /// Outlines every part and tower of the castle. The hover flag decides which list records
        /// them.
        /// </summary>
        public void HighlightOutlineCastle(Castle castle, OutlineChannels channelCode, bool hover, Color32? outlineColor = null)
        {
            foreach (var part in castle.CastleParts)
            {
                var partPrefab = MainController.Instance.CastleController.CastleParts2D[part.Id];
                TurnSelectedEffectOn(partPrefab, channelCode, hover, outlineColor);
            }

            foreach (var tower in castle.Towers)
            {
                var towerPrefab = MainController.Instance.TowerController.Towers[tower.Id];
                TurnSelectedEffectOn(towerPrefab, channelCode, hover, outlineColor);
            }
        }

        /// <summary>
        /// Central outline helper. Hover outlines go to the hover list for ClearHoverItems, and all
        /// other outlines go to the outlined list for Clear. The item is recorded before the effect
        /// is applied.
        /// </summary>
        public void TurnSelectedEffectOn(
            IHighlight item,
            OutlineChannels outlineChannel,
            bool hover = false,
            Color32? customColor = null,
            int[] additionalCullingMaskLayers = null)
        {
            if (!hover)
            {
                _outlinedItems.Add(item);
            }
            else
            {
                _hoverOutlineItems.Add(item);
            }

            item.TurnSelectedEffectOn(
                outlineChannel,
                customColor,
                additionalCullingMaskLayers);
        }

        /// <summary>
        /// Shows a green overlay on a camp while a rune is dragged over it; the overlay is recorded
        /// for Clear.
        /// </summary>
        public void HighlightCampForRuneDrop(IHighlight campPrefab)
        {
            TurnAreaEffectOn(campPrefab, UiConstants.Colours.Overlay.Green);
        }

        /// <summary>
        /// Static, so it switches the overlay off directly; the list entry stays until Clear.
        /// </summary>
        public static void ClearHighlightCampForRuneDrop(IHighlight campPrefab)
        {
            campPrefab.TurnAreaEffectOff();
        }

        /// <summary>
        /// Applies the same overlay colour to every part and tower of the castle, each one recorded
        /// for Clear.
        /// </summary>
        private void HighlightOverlayCastle(Castle castle, Color color)
        {
            foreach (var part in castle.CastleParts)
            {
                var partPrefab = MainController.Instance.CastleController.CastleParts2D[part.Id];
                TurnAreaEffectOn(partPrefab, color);
            }

            foreach (var tower in castle.Towers)
            {
                var towerPrefab = MainController.Instance.TowerController.Towers[tower.Id];
                TurnAreaEffectOn(towerPrefab, color);
            }
        }

        /// <summary>
        /// Sets the sprite alpha of all parts and towers to the given value and records them so
        /// Clear restores them.
        /// </summary>
        private void CastleTurnTransparencyOn(Castle castle, float value)
        {
            foreach (var part in castle.CastleParts)
            {
                TurnTransparencyOn(value, part);
            }

            foreach (var tower in castle.Towers)
            {
                TurnTransparencyOn(value, tower);
            }
        }

        /// <summary>
        /// The item is recorded first, so ClearColoredItems can reset it later.
        /// </summary>
        private void ChangeColor(IColorChanging item, Color color)
        {
            _coloringItems.Add(item);
            item.ChangeColor(color);
        }

        private void TurnTransparencyOn(float value, CastlePart part)
        {
            var partPrefab = MainController.Instance.CastleController.CastleParts2D[part.Id];
            partPrefab.ChangeSpriteRendererAlpha(value);
            // The night overlay stays visible only at full opacity. With an alpha such as 0.5 it
            // is hidden, so it does not cover the faded sprite.
            partPrefab.NightContainer.SetActive(value >= 1f);

            _alphaItems.Add(part);
        }

        /// <summary>
        /// Towers have three separate sprites, so all three get the same alpha.
        /// </summary>
        private void TurnTransparencyOn(float value, Bravator.Core.Domain.Buildings.TowerBuilding.Tower part)
        {
            var partPrefab = MainController.Instance.TowerController.Towers[part.Id];
            partPrefab.Image.ChangeSpriteRendererAlpha(value);
            partPrefab.ElementalImage.ChangeSpriteRendererAlpha(value);
            partPrefab.FlagImage.ChangeSpriteRendererAlpha(value);

            _alphaItems.Add(part);
        }

        /// <summary>
        /// Restores full opacity for castle parts and towers; other building types are ignored. The
        /// building is not removed from the alpha list.
        /// </summary>
        private static void TurnTransparencyOff(BaseBuilding building)
        {
            switch (building)
            {
                case CastlePart castlePart:
                    var partPrefab = MainController.Instance.CastleController.CastleParts2D[castlePart.Id];
                    partPrefab.ChangeSpriteRendererAlpha(1f);
                    // After activation, the night overlay's state is set from the world time, so
                    // it ends up visible only at night.
                    partPrefab.NightContainer.SetActive(true);
                    partPrefab.NightContainer.SetActive(TimeController.WorldTimeState == WorldTimeState.Night);
                    break;
                case Bravator.Core.Domain.Buildings.TowerBuilding.Tower tower:
                    var towerPrefab = MainController.Instance.TowerController.Towers[tower.Id];
                    towerPrefab.Image.ChangeSpriteRendererAlpha(1f);
                    towerPrefab.ElementalImage.ChangeSpriteRendererAlpha(1f);
                    towerPrefab.FlagImage.ChangeSpriteRendererAlpha(1f);
                    break;
            }
        }

        /// <summary>
        /// Overlays are recorded in the same list as outlines, which is why Clear switches off both
        /// effects on every entry.
        /// </summary>
        private void TurnAreaEffectOn(IHighlight item, Color color)
        {
            _outlinedItems.Add(item);
            item.TurnAreaEffectOn(color);
        }

        /// <summary>
        /// Items given a non-hover outline or an overlay. No check prevents duplicates, and Clear
        /// empties the list.
        /// </summary>
        private readonly List<IHighlight> _outlinedItems = new();
        /// <summary>
        /// Castle parts and towers whose sprites were faded; Clear restores them to full opacity.
        /// </summary>
        private readonly List<BaseBuilding> _alphaItems = new();
        /// <summary>
        /// Tinted items; only ClearColoredItems resets and empties this list.
        /// </summary>
        private readonly List<IColorChanging> _coloringItems = new();
        /// <summary>
        /// Items outlined with hover set; only ClearHoverItems empties this list.
        /// </summary>
        private readonly List<IHighlight> _hoverOutlineItems = new();
        /// <summary>
        /// Pool of tower range indicators, filled by ShowTowerRange and emptied through
        /// ClearRanges.
        /// </summary>
        private ObjectContainer<BuildingHighlightComponent> _rangeItems = new();
    }
}
