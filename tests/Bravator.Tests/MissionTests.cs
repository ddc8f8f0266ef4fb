using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Services;
using Bravator.Core.Domain.Transactions;
using Bravator.Core.Domain.Transactions.Cards;
using Bravator.Core.Environments;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using Host;
using UnityEngine;
using Utils;
using Xunit;
using MissionEnvironment = Core.MissionEnvironment;

namespace Bravator.Tests
{
    public class MissionTests
    {
        /// <summary>
        /// Starts a mission without the scene. Any extraCards are added to the campaign's starting
        /// deck, and the first reward is fixed to spell_fireball so the deck is the same on every
        /// run.
        /// </summary>
        internal static MissionEnvironmentVariables StartMission(params string[] extraCards)
        {
            // The storage path and prefs are reset before the environment starts, so no saved
            // campaign from an earlier run is loaded.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bravator-mission-tests");
            PlayerPrefs.DeleteAll();
            // Ends any campaign an earlier test left open so that Start below begins a fresh one.
            CampaignScope.End();
            ApplicationEnvironment.Start(false, null);
            // Reuses a loader made by an earlier test and creates one only when none exists.
            YamlLoader.Instance ??= new YamlLoader();
            GameDataManager.Instance = new GameDataManager(YamlLoader.Instance);
            GlobalScope.TryInit(new LocalStorage(), GameDataManager.Instance);
            CampaignScope.Start();
            var campaign = CampaignScope.CampaignService;
            campaign.StartCampaign(GameDataManager.Instance.Settings.TestMedievalCampaignCode, "medieval", "medieval_default", extraCards.ToList(), true);
            campaign.Campaign.Rewards[0].PreSelectCard("spell_fireball");
            campaign.RewardFinish();
            Assert.True(campaign.TryActivateNode(campaign.Campaign.ActiveAct.Nodes[0][0].Id));
            MissionScope.Start(out var variables);
            MissionEnvironment.Start(variables);
            // Sent after MissionEnvironment.Start, so the consumers it registers hear the opening
            // messages.
            variables.MissionMessenger.SendInitialMessages();
            return variables;
        }

        private static PlayerDeckService Deck(MissionEnvironmentVariables mission) => (PlayerDeckService)mission.PlayerDeckService;

        /// <summary>
        /// Redraws up to 30 times until a card with the code is in hand, and throws if it never
        /// appears. It calls Redraw on the service directly, not through RedrawTransaction.
        /// </summary>
        internal static MissionCard Draw(MissionEnvironmentVariables mission, string code)
        {
            for (var i = 0; i < 30; i++)
            {
                var id = mission.MissionDataManager.HandCards.FirstOrDefault(x => mission.MissionDataManager.MissionCards[x].CardData.Code == code);
                if (id != Guid.Empty)
                {
                    return mission.MissionDataManager.MissionCards[id];
                }
                Deck(mission).Redraw();
            }
            throw new InvalidOperationException(code + " never drawn");
        }

        private static bool Play(MissionEnvironmentVariables mission, ITransaction transaction)
        {
            // The transaction context is built from the card the transaction plays.
            return mission.TransactionService.Process(transaction, new TransactionContext(transaction.MissionCard));
        }

        [Fact]
        public void MissionStartsWithMainCastleDealtHandAndGold()
        {
            var mission = StartMission();

            Assert.True(MissionEnvironment.IsActive);
            Assert.True(Assert.IsType<CastlePart>(Assert.Single(mission.TargetObserver.MissionObjectives)).Tags.Contains(BuildingCastle.MainBuildingTag));
            Assert.True(mission.MissionDataManager.Tiles.ContainsKey(Point.Center));
            Assert.Equal(World.DefaultHandSize, mission.MissionDataManager.HandCards.Count);
            // The plain start deck holds 16 cards, so the deck keeps whatever the opening hand did
            // not take.
            Assert.Equal(16 - World.DefaultHandSize, mission.MissionDataManager.DeckCards.Count);
            // At the start, only the four neighbours of the centre castle tile can take a tile.
            Assert.Equal(new HashSet<Point> { new Point(0, 1), new Point(1, 0), new Point(0, -1), new Point(-1, 0) }, mission.MissionDataManager.AvailableLocations);
            Assert.Equal(World.DefaultStartGold, mission.GoldService.CurrentGold);
        }

        [Fact]
        public void TileCardGoesBesideTheMapWithMatchingSidesOnly()
        {
            var mission = StartMission();
            var road = Draw(mission, "tile_road");
            var added = new List<Tile>();
            mission.MissionMessenger.Register<TileAddedEventArgs>(MissionEvent.TileAdded, new TileConsumer(added));

            var far = new PlayTileCardTransaction(road, Rotation.Rotation0, new Point(2, 2), null);
            // (2, 2) touches no placed tile.
            Assert.False(Play(mission, far));
            var wrongSides = new PlayTileCardTransaction(road, Rotation.Rotation90, new Point(1, 0), null);
            // At (1, 0), a road turned 90 degrees has sides that do not match the castle's.
            Assert.False(Play(mission, wrongSides));
            // A refused play leaves the card in hand.
            Assert.Contains(road.Id, mission.MissionDataManager.HandCards);

            Assert.True(Play(mission, new PlayTileCardTransaction(road, Rotation.Rotation0, new Point(1, 0), null)));

            Assert.Equal(new Point(1, 0), Assert.Single(added).Location);
            Assert.DoesNotContain(road.Id, mission.MissionDataManager.HandCards);
            Assert.Contains(road.Id, mission.MissionDataManager.DiscardedCards);
            Assert.Single(mission.MissionDataManager.Roads);
            // The new tile at (1, 0) opens its outer neighbour.
            Assert.Contains(new Point(2, 0), mission.MissionDataManager.AvailableLocations);
        }

        [Fact]
        public void DiscardRedrawAndTradeMoveCardsAndGold()
        {
            var mission = StartMission("tile_market");
            var hand = mission.MissionDataManager.HandCards;
            var discarded = hand[0];
            mission.PlayerDeckService.DiscardCard(mission.MissionDataManager.MissionCards[discarded]);
            Assert.Contains(discarded, mission.MissionDataManager.DiscardedCards);
            Assert.Equal(World.DefaultHandSize, hand.Count);

            var redraws = mission.RedrawService.RedrawsLeft;
            var before = hand.ToList();
            Assert.True(mission.TransactionService.Process(new RedrawTransaction(), null));
            Assert.Equal(redraws - 1, mission.RedrawService.RedrawsLeft);
            Assert.Equal(World.DefaultHandSize, hand.Count);
            // 16 start cards plus the extra tile_market make 17. A redraw moves cards between
            // piles but never loses one.
            Assert.Equal(17, hand.Count + mission.MissionDataManager.DeckCards.Count + mission.MissionDataManager.DiscardedCards.Count);

            var market = Draw(mission, "tile_market");
            var gold = mission.GoldService.CurrentGold;
            Assert.True(Play(mission, new PlayTileCardTransaction(market, Rotation.Rotation0, new Point(-1, 0), null)));
            // Here the market costs 2 gold, and each trade below pays 3.
            Assert.Equal(gold - 2, mission.GoldService.CurrentGold);
            var building = mission.MissionDataManager.Buildings.Values.OfType<Building>().Single(x => x.Location == new Point(-1, 0));
            var counter = new List<int>();
            building.OnCounterChanged += (_, e) => counter.Add(e.CurrentValue);
            var traded = mission.MissionDataManager.MissionCards[hand.First(x => !mission.MissionDataManager.MissionCards[x].CardData.IsCurse)];
            mission.PlayerDeckService.TradeCard(traded, building);
            Assert.Equal(gold - 2 + 3, mission.GoldService.CurrentGold);
            // An emptied deck takes the discard pile back at once, and the hand may draw it again.
            Assert.Contains(traded.Id, mission.MissionDataManager.DiscardedCards.Concat(mission.MissionDataManager.DeckCards).Concat(hand));

            // The market's counter fills a cell a card; full, it takes no more.
            for (var i = 0; i < 2; i++)
            {
                mission.PlayerDeckService.TradeCard(mission.MissionDataManager.MissionCards[hand.First(x => !mission.MissionDataManager.MissionCards[x].CardData.IsCurse)], building);
            }
            // Three trades fill the counter, going 1, 2, 3.
            Assert.Equal(new[] { 1, 2, 3 }, counter);
            var refused = mission.MissionDataManager.MissionCards[hand.First(x => !mission.MissionDataManager.MissionCards[x].CardData.IsCurse)];
            Assert.False(building.CanTradeCard(refused));
            mission.PlayerDeckService.TradeCard(refused, building);
            // A trade the building refuses leaves the card in hand.
            Assert.Contains(refused.Id, hand);
        }

        [Fact]
        public void ACardTradedToThePawnshopIsKeptTillDawn()
        {
            var main = StartMissionScene();
            // Paused, as a user plays the cards, so the gold's tick does not come between the drags.
            GameRunTests.Run("key P");
            var data = MissionEnvironment.MissionDataManager;
            GameRunTests.Drag(DrawInScene("tile_pawnshop").Id, new Point(0, 1));
            GameRunTests.Run("click _tilePrefab(Clone)/_confirmButton");
            var traded = DrawInScene("tile_road");
            var gold = MissionEnvironment.GoldService.CurrentGold;

            // Held over the pawnshop, the card shows the gold cursor; dropped, it is paid for and kept there.
            GameRunTests.HoldOver(traded.Id, new Point(0, 1));
            Assert.Equal("goldCursor", Cursor.CurrentTexture.name);
            GameRunTests.Release();
            // The pawnshop pays 1 gold for the card.
            Assert.Equal(gold + 1, MissionEnvironment.GoldService.CurrentGold);
            Assert.DoesNotContain(traded.Id, data.HandCards.Concat(data.DeckCards).Concat(data.DiscardedCards));

            // Its icon on the pawnshop opens the cards kept till dawn.
            var kept = GameRunTests.Run("click _stashedCardsIconPrefab(Clone)/_button");
            Assert.Contains("_titleText [text: \"Stashed till dawn\"]", kept);
            Assert.Contains("_title [text: \"Road\"]", kept);
            GameRunTests.Run("key Escape");

            // Not at nightfall: at dawn the card comes back to the discard pile and the icon leaves the map.
            var icon = Commands.FindActiveObject("_stashedCardsIconPrefab(Clone)").transform;
            // One day's length of time brings nightfall, and the icon is still shown.
            MissionEnvironment.DayNightService.Tick(World.DefaultDayLengthSec);
            Assert.NotEqual(ContainerHelper.HiddenPosition, icon.localPosition);
            // The discard count is read before dawn, so the +1 checked below is the returned card.
            var discarded = int.Parse(main.HandController.DiscardedCardsCount.text);
            MissionEnvironment.DayNightService.Tick(World.DefaultNightLengthSec);
            Assert.Equal(ContainerHelper.HiddenPosition, icon.localPosition);
            Assert.Contains(traded.Id, data.DiscardedCards);
            Assert.Equal((discarded + 1).ToString(), main.HandController.DiscardedCardsCount.text);
        }

        [Fact]
        public void AStandingBuildingsNightLightsComeOnAtNightAndGoAtDawn()
        {
            StartMissionScene();
            GameRunTests.Drag(DrawInScene("tile_pawnshop").Id, new Point(0, 1));
            GameRunTests.Run("click _tilePrefab(Clone)/_confirmButton");
            Assert.Null(Commands.FindActiveObject("building_pawnshop(Clone)/NightContainer"));

            MissionEnvironment.DayNightService.Tick(World.DefaultDayLengthSec);
            // Leaves frames for the night lights to come on after nightfall.
            Commands.Run("frames 120", TextWriter.Null);
            Assert.NotNull(Commands.FindActiveObject("building_pawnshop(Clone)/NightContainer"));

            // The day's light comes in three seconds, and the lights go out over three more.
            MissionEnvironment.DayNightService.Tick(World.DefaultNightLengthSec);
            Commands.Run("frames 400", TextWriter.Null);
            Assert.Null(Commands.FindActiveObject("building_pawnshop(Clone)/NightContainer"));
        }

        [Fact]
        public void GoldGrowsWithTheTickAndBlocksCardsItCannotPay()
        {
            var mission = StartMission("tile_market");
            var changes = new List<int>();
            mission.MissionMessenger.OnGoldChanged += (_, e) => changes.Add(e.AmountAdded);

            // One gold tick's worth of time gives exactly one DefaultGoldPerTick payment.
            mission.MonoService.Tick(1f, World.DefaultGoldTickSec);

            Assert.Equal(World.DefaultStartGold + World.DefaultGoldPerTick, mission.GoldService.CurrentGold);
            Assert.Equal(new[] { World.DefaultGoldPerTick }, changes);
            var market = Draw(mission, "tile_market");
            // This leaves 1 gold, and the market costs 2, so it cannot be played.
            Assert.True(mission.GoldService.Pay(mission.GoldService.CurrentGold - 1));
            Assert.False(market.CanPlay);
            Assert.Equal(LocalizationDataManager.TryTranslate(PlayerDeckService.NotEnoughGoldError), market.CanPlayErrorMessage);
            Assert.False(Play(mission, new PlayTileCardTransaction(market, Rotation.Rotation0, new Point(0, 1), null)));
        }

        /// <summary>
        /// Starts the mission through the main scene in a fresh process. The node is picked by the
        /// delegate, or else it is the first node of the active act's first row.
        /// </summary>
        internal static SceneMain.MainController StartMissionScene(string startCard = "spell_fireball", Func<CampaignService, ActNode> node = null)
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bravator-mission-scene-tests");
            PlayerPrefs.DeleteAll();
            GameRunTests.FreshProcess();
            // Sets the controller's private static storage to a new LocalStorage before the scene
            // starts.
            var storage = typeof(SceneMain.SceneStateController).GetField("_localStorage", BindingFlags.NonPublic | BindingFlags.Static);
            storage.SetValue(null, new LocalStorage());
            Program.Start(new[] { SceneBuilder.MainScene });
            // Gives the scene frames to load before the campaign is started.
            Commands.Run("frames 900", TextWriter.Null);
            var campaign = CampaignScope.CampaignService;
            campaign.StartCampaign(GameDataManager.Instance.Settings.TestMedievalCampaignCode, "medieval", "medieval_default", new List<string>(), true);
            campaign.Campaign.Rewards[0].PreSelectCard(startCard);
            campaign.RewardFinish();
            Assert.True(campaign.TryActivateNode((node?.Invoke(campaign) ?? campaign.Campaign.ActiveAct.Nodes[0][0]).Id));
            Commands.Run("call SceneStateController.StartOrContinueGame", TextWriter.Null);
            Commands.Run("frames 900", TextWriter.Null);
            // Skips the tutorial so that its window does not take the input the tests send.
            Commands.Run("click Tutorial/_skipButton", TextWriter.Null);
            return (SceneMain.MainController)Commands.FindActive("MainController");
        }

        /// <summary>
        /// Same as Draw, but it presses Q, the scene's redraw key, and gives each press two frames
        /// to be handled.
        /// </summary>
        internal static MissionCard DrawInScene(string code)
        {
            var data = MissionEnvironment.MissionDataManager;
            for (var i = 0; i < 30; i++)
            {
                var id = data.HandCards.FirstOrDefault(x => data.MissionCards[x].CardData.Code == code);
                if (id != Guid.Empty)
                {
                    return data.MissionCards[id];
                }
                Commands.Run("key Q", TextWriter.Null);
                Commands.Run("frames 2", TextWriter.Null);
            }
            throw new InvalidOperationException(code + " never drawn");
        }

        [Fact]
        public void MissionSceneCountsGoldDiscardsAndRedraws()
        {
            var main = StartMissionScene();
            Assert.True(main.MainSceneIsReady);
            Assert.Equal(World.DefaultHandSize, main.HandController.GetComponentsInChildren<SceneMain.Prefabs.HandCardPrefab>().Length);

            var gold = MissionEnvironment.GoldService.CurrentGold;
            Commands.Run("frames 200", TextWriter.Null);
            // 200 frames pass at least one gold tick.
            Assert.True(MissionEnvironment.GoldService.CurrentGold > gold);
            Assert.Equal(MissionEnvironment.GoldService.CurrentGold.ToString(), main.GoldController.GoldLabel.text);

            var discarded = MissionEnvironment.MissionDataManager.HandCards[0];
            main.OnHandCardSelected(discarded);
            main.DiscardCurrentSelectedCard();
            // An emptied deck takes the discard pile back at once.
            Assert.Contains(discarded, MissionEnvironment.MissionDataManager.DiscardedCards.Concat(MissionEnvironment.MissionDataManager.DeckCards));

            var redraws = MissionEnvironment.RedrawService.RedrawsLeft;
            var hand = MissionEnvironment.MissionDataManager.HandCards.ToList();
            Commands.Run("key Q", TextWriter.Null);
            Commands.Run("frames 2", TextWriter.Null);
            // Max keeps the expected count at zero once no redraws are left.
            Assert.Equal(Math.Max(0, redraws - 1), MissionEnvironment.RedrawService.RedrawsLeft);
            Assert.NotEqual(hand, MissionEnvironment.MissionDataManager.HandCards);
        }

        [Fact]
        public void CardsOfEachKindAreDraggedOntoTheirTargets()
        {
            StartMissionScene();
            var field = DrawInScene("tile_field");
            // Played through the service to place the field without dragging.
            Assert.True(MissionEnvironment.TransactionService.Process(new PlayTileCardTransaction(field, Rotation.Rotation0, new Point(0, 1), null), new TransactionContext(field)));
            var tower = DrawInScene("card_tower_archer");

            GameRunTests.Drag(tower.Id, new Point(0, 1));
            // A tower card on the field tile is refused and stays in hand; the castle at the
            // centre takes it.
            Assert.Contains(tower.Id, MissionEnvironment.MissionDataManager.HandCards);
            GameRunTests.Drag(tower.Id, Point.Center);

            Assert.Contains(MissionEnvironment.MissionDataManager.Buildings.Values, x => x.Location == Point.Center && x.BuildingModel.Type == BuildingType.Tower);
            Assert.Single(SceneMain.MainController.Instance.TowerController.Towers);

            // The tower replaced, its draft shown while the card is held over it; all the castle's towers replaced.
            GameRunTests.HoldOver(DrawInScene("card_replace_tower_mage").Id, Point.Center);
            Assert.Contains("Image [image: tower_mage]", GameRunTests.Run("frames 1"));
            Assert.Equal("hammerCursor", Cursor.CurrentTexture.name);
            GameRunTests.Release();
            Assert.Contains("Image [image: tower_mage]", GameRunTests.Run("frames 1"));
            // A mage tower is not replaced by the mage tower: the second such card finds no target.
            MissionEnvironment.PlayerDeckService.AddCardToDrawDeck("card_replace_tower_mage", true, null);
            var same = DrawInScene("card_replace_tower_mage");
            GameRunTests.Drag(same.Id, Point.Center);
            Assert.Contains(same.Id, MissionEnvironment.MissionDataManager.HandCards);
            GameRunTests.Drag(DrawInScene("card_replace_towers_archer").Id, Point.Center);
            Assert.Contains("Image [image: tower_archer]", GameRunTests.Run("frames 1"));

            // The fire rune on the tower takes the castle's one rune slot (its hover: RuleTests).
            GameRunTests.Drag(DrawInScene("card_rune_fire").Id, Point.Center);
            Assert.Single(MissionEnvironment.CastleService.Castles.Values.Single().RunePerks);
            // The camp's warriors come after the hover, which one of them would take in the castle's place.
            var camps = new List<Bravator.Core.Domain.Camps.ICamp>();
            MissionEnvironment.MissionMessenger.OnCampAdded += (_, e) => camps.Add(e.Camp);
            GameRunTests.Drag(DrawInScene("card_barracks").Id, new Point(0, 1));
            Assert.Equal(new[] { new Point(0, 1) }, camps.Select(x => x.Location));
            // A second rune finds the castle's slot taken, and goes onto the camp's.
            MissionEnvironment.PlayerDeckService.AddCardToDrawDeck("card_rune_fire", true, null);
            var second = DrawInScene("card_rune_fire");
            GameRunTests.Drag(second.Id, Point.Center);
            Assert.Contains(second.Id, MissionEnvironment.MissionDataManager.HandCards);
            GameRunTests.Drag(second.Id, new Point(0, 1));
            Assert.Single(((IEntityWithRunes)camps[0]).RunePerks);

            // A curse's bravators come out on a settled tile.
            var spawned = new List<Point>();
            // Adds the group's location once for each unit, so the count below is the units
            // spawned there.
            MissionEnvironment.MissionMessenger.OnBravatorGroupSpawned += (_, e) => spawned.AddRange(e.NewUnits.Select(x => e.Location));
            var curse = DrawInScene("curse_raiders");
            GameRunTests.Drag(curse.Id, new Point(0, 1));
            // The raiders curse spawns two units.
            Assert.Equal(2, spawned.Count(x => x == new Point(0, 1)));

            // A spell aimed at the castle, and one that first has a hand card chosen.
            GameRunTests.Drag(DrawInScene("spell_war_cry").Id, Point.Center);
            Assert.Contains(MissionEnvironment.PerkService.MissionPerks, x => x.Code == "perk_rage");
            var sacrifice = DrawInScene("spell_sacrifice");
            GameRunTests.Drag(sacrifice.Id, Point.Center);
            var window = UnityEngine.Object.FindObjectOfType<SceneMain.Windows.MissionCardSelectWindow>();
            var chosen = window.GetComponentsInChildren<SceneMain.Prefabs.CardPrefab>().First();
            // The pointer enters the card first, as a user's would, before the click.
            chosen.PointerEnterCardEvent();
            chosen.Button.onClick.Invoke();
            // Return confirms the choice and closes the window.
            Commands.Run("key Return", TextWriter.Null);
            Assert.False(window.gameObject.activeSelf);
            Assert.Contains(MissionEnvironment.PerkService.MissionPerks, x => x.Code == "perk_fire_power");
        }

        [Fact]
        public void TilesBesideTheVaultAndTheVillageOpenAndCaptureThemUnderTheStorm()
        {
            StartMissionScene();
            Assert.Contains("StatusIcon [image: weather_rain_storm]", Commands.Show());
            var field = DrawInScene("tile_field");

            Assert.True(MissionEnvironment.TransactionService.Process(new PlayTileCardTransaction(field, Rotation.Rotation0, new Point(0, -1), null), new TransactionContext(field)));
            // Gives the log entry and the speech bubble frames to appear.
            Commands.Run("frames 60", TextWriter.Null);

            var entry = Assert.Single(SceneMain.InGameLogController.Instance.GetComponentsInChildren<SceneMain.Prefabs.Ui.InGameLogPrefab>());
            Assert.Contains(LocalizationDataManager.Translate("LogVaultOpening"), entry.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text);
            var shown = Commands.Show();
            Assert.Contains("_objectiveText [text: \"Open the vaults: 1/1\"]", shown);
            // One of the two opening phrases is shown, so either one passes.
            Assert.Contains(new[] { "SpeechVaultOpenedPhrase1", "SpeechVaultOpenedPhrase2" }, x => shown.Contains("_text [text: \"" + LocalizationDataManager.Translate(x)));

            var road = DrawInScene("tile_road");
            Assert.True(MissionEnvironment.TransactionService.Process(new PlayTileCardTransaction(road, Rotation.Rotation0, new Point(-1, 0), null), new TransactionContext(road)));
            Commands.Run("frames 2", TextWriter.Null);

            shown = Commands.Show();
            Assert.Contains("_titleText [text: \"Village captured\"]", shown);
            Assert.Contains("_playerContainer", shown);
            Assert.True(MissionEnvironment.VillageService.Villages.Single().IsOnPlayerSide);
        }

        [Fact]
        public void EscapeClosesTheOpenWindowsElseTogglesTheEscMenu()
        {
            StartMissionScene();
            var escMenu = SceneMain.SceneStateController.Instance.EscMenu;

            Commands.Run("key Escape", TextWriter.Null);
            Assert.True(escMenu.gameObject.activeSelf);
            Commands.Run("key Escape", TextWriter.Null);
            Assert.False(escMenu.gameObject.activeSelf);

            SceneMain.Windows.ShowCardsWindow.Instance.ShowDeckCards();
            Assert.True(SceneMain.Windows.ShowCardsWindow.Instance.gameObject.activeSelf);
            Commands.Run("key Escape", TextWriter.Null);
            Assert.False(SceneMain.Windows.ShowCardsWindow.Instance.gameObject.activeSelf);
            Assert.False(escMenu.gameObject.activeSelf);
        }

        [Fact]
        public void ABravatorsDeathPlaysTheDeathAnimationOfItsPrefab()
        {
            StartMissionScene();
            // Waits up to 100 × 60 frames for the first bravator to spawn.
            for (var i = 0; i < 100 && MissionEnvironment.BravatorService.Bravators.Count == 0; i++)
            {
                Commands.Run("frames 60", TextWriter.Null);
            }
            var unit = MissionEnvironment.BravatorService.Bravators[0];
            // Gives the scene two frames to create the unit's prefab.
            Commands.Run("frames 2", TextWriter.Null);
            var prefab = UnityEngine.Object.FindObjectsOfType<SceneMain.Prefabs.Units.Unit2dPrefabs.DefaultBravatorPrefab2D>(true).Single(x => x.Unit == unit);
            Assert.DoesNotContain("death", prefab.Image.sprite.name);

            MissionEnvironment.BravatorService.KillAllBravator();
            Commands.Run("frames 2", TextWriter.Null);

            Assert.Contains("death", prefab.Image.sprite.name);
        }

        [Fact]
        public void ADraftTileShowsTheLocationsItsSidesLeaveWithoutAFittingTile()
        {
            var mission = StartMission();
            var road = Draw(mission, "tile_road");
            Assert.True(Play(mission, new PlayTileCardTransaction(road, Rotation.Rotation0, new Point(1, 0), null)));
            var model = GameDataManager.Instance.Tiles.GetItem("tile_road");

            // Turned across, the draft's road meets the road below (1, 1) in a corner, which no tile card of the data has.
            var across = mission.BlockedLocationService.GetPotentiallyBlockedLocations(model, Rotation.Rotation90, new Point(0, 1), road);
            var along = mission.BlockedLocationService.GetPotentiallyBlockedLocations(model, Rotation.Rotation0, new Point(0, 1), road);

            Assert.Equal(new Point(1, 1), Assert.Single(across));
            Assert.Empty(along);
            // The query only reports locations for the draft, and nothing is added to
            // BlockedLocations.
            Assert.Empty(mission.BlockedLocationService.BlockedLocations);
        }

        [Fact]
        public void AFullFlowFieldGoesAroundCostlyGroundThatASimpleOneCrosses()
        {
            var costField = new Bravator.Core.Domain.Pathfinding.CostField(new[] { new Point(2, 0) });
            // Makes one cell costly for approaching bravators.
            costField.Costs[Cell.CellsPerTileSide + costField.MaxX, costField.MaxY].ApproachingBravatorCost = 50;
            var observer = new Bravator.Core.Domain.Pathfinding.CellFlowFieldObserver(costField);

            Assert.True(observer.TrySubscribe(new Point(2, 0), out var full, Bravator.Core.Domain.Pathfinding.PathfindingMode.Full));
            Assert.True(full.TryGetNextLocation(Point.Center, out var fullStep));
            Assert.True(observer.TrySubscribe(new Point(2, 0), out var simple, Bravator.Core.Domain.Pathfinding.PathfindingMode.Simple));
            Assert.True(simple.TryGetNextLocation(Point.Center, out var simpleStep));

            // Full mode steps diagonally to (1, 1) to avoid the cost, while Simple mode goes
            // straight through (1, 0).
            Assert.Equal(new Point(1, 1), fullStep);
            Assert.Equal(new Point(1, 0), simpleStep);
        }

        /// <summary>
        /// Collects every tile added. IsDisposing stays false, so the consumer is never dropped.
        /// </summary>
        private sealed class TileConsumer : IConsumer<TileAddedEventArgs, MissionEvent>
        {
            private readonly List<Tile> _tiles;
            public TileConsumer(List<Tile> tiles) => _tiles = tiles;
            public bool IsDisposing => false;
            public void Consume(TileAddedEventArgs eventArgs) => _tiles.Add(eventArgs.Tile);
        }
    }
}
