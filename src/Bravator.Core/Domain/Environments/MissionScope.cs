/*
 * Builds and holds the services of the one mission being played. Start ends any previous mission
 * and takes the campaign's active node and its mission model. It builds the messenger, data
 * manager, world and every service in dependency order. It then places vaults, villages,
 * treasures, lairs, relics and the start castle, deals the player's deck and hand, and starts the
 * unit services. The finished variables are stored only at the end, so IsActive stays false while
 * Start runs or if it throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Services;
using Bravator.Core.Domain.Units;
using Bravator.Core.Domain.Units.BossFinal;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Environments
{
    public static class MissionScope
    {
        private static MissionEnvironmentVariables _variables;

        public static bool IsActive => _variables != null;

        // The running mission's perks, which change the attributes of the player's buildings.
        public static IEnumerable<Perk> MissionPerks => _variables?.PerkService.MissionPerks ?? Enumerable.Empty<Perk>();

        public static void Start(out MissionEnvironmentVariables missionEnvironmentVariables)
        {
            // Ending first means a failed start leaves no mission active, rather than the previous
            // one.
            End();
            var gameDataManager = GameDataManager.Instance;
            var campaign = CampaignScope.CampaignService?.Campaign;
            var node = campaign?.ActiveNode;
            var missionModel = node?.MissionModel;
            // A campaign with no active node, or a node without a mission model, throws instead of
            // starting.
            if (missionModel == null)
            {
                throw new ApplicationException("Mission can't be started: the campaign has no active mission node!");
            }

            // A mission already on the node is reused, otherwise one is built from the model;
            // either way its corruption increment is reset to the model's value.
            var mission = node.Mission ?? new Mission(missionModel, gameDataManager);
            mission.CorruptionIncrement = missionModel.CorruptionIncrement;
            // Seeded from the node, so the same node seed gives the deck service the same random
            // sequence.
            var random = new Random(node.Seed);
            var messenger = new MissionMessenger();
            var missionDataManager = new MissionDataManager(mission);
            var world = new World(Point.Center);
            var monoService = new MonoService();

            // These services take only the messenger, the world, the campaign statistic or
            // nothing, so they can be built before those that take other services.
            var v = new MissionEnvironmentVariables
            {
                MissionDataManager = missionDataManager,
                MissionMessenger = messenger,
                MonoService = monoService,
                ElementObserver = new ElementObserver(messenger),
                AntiDecorationObserver = new AntiDecorationObserver(messenger),
                StatusObserver = new StatusObserver(messenger),
                SoilService = new SoilService(),
                FogService = new FogService(messenger),
                CastleService = new CastleService(),
                ItemService = new ItemService(messenger),
                PerkService = new PerkService(gameDataManager, messenger),
                DayNightService = new DayNightService(messenger, world),
                MissionStatisticService = new MissionStatisticService(messenger, campaign.Statistic),
                NomadLandService = new NomadLandService(messenger),
                VillageService = new VillageService(),
                WonderService = new WonderService(),
                CircleService = new CircleService(),
                BorealShopService = new BorealShopService(),
                GoldService = new GoldService(messenger, world)
            };
            // The campaign's artifacts give their perks to the mission from its start.
            foreach (var perkCode in campaign.NextMissionPerks)
            {
                v.PerkService.AddMissionPerk(v.PerkService.GetPerk(perkCode));
            }
            // From here on, each service is built after every service its constructor takes.
            v.BlockedLocationService = new BlockedLocationService(missionDataManager, messenger);
            var targetObserver = new TargetObserver();
            v.TargetObserver = targetObserver;
            var worldService = new WorldService(world, missionDataManager, gameDataManager, messenger, v.CastleService, v.FogService,
                v.BlockedLocationService, targetObserver, v.VillageService, v.WonderService);
            v.WorldService = worldService;
            var playerDeckService = new PlayerDeckService(missionDataManager, gameDataManager, messenger, v.GoldService, world, random);
            v.PlayerDeckService = playerDeckService;
            var redrawService = new RedrawService(missionDataManager, messenger, playerDeckService, world);
            v.RedrawService = redrawService;
            var missionService = new MissionService(missionDataManager, messenger, targetObserver);
            v.MissionService = missionService;
            // The cast requires the perk service created above to be the concrete PerkService.
            v.TransactionService = new TransactionService(missionDataManager, gameDataManager, messenger, v.GoldService, playerDeckService,
                redrawService, worldService, v.CastleService, v.StatusObserver, missionService, (PerkService)v.PerkService);

            foreach (var vaultSpawnPoint in mission.VaultSpawnPoints)
            {
                // AddVault may return null, and then the spawn point's rewards are skipped.
                var vault = worldService.AddVault(vaultSpawnPoint);
                if (vault != null && vaultSpawnPoint.VaultSettings?.RewardCodes != null)
                {
                    // Reward codes unknown to game data are dropped; each remaining code becomes a
                    // Reward tied to the deck service, data manager and campaign service.
                    vault.QuestLine.SetRewards(vaultSpawnPoint.VaultSettings.RewardCodes
                        .Where(x => gameDataManager.Rewards.HasItem(x))
                        .Select(x => (Interfaces.IReward)new Reward(x, playerDeckService, missionDataManager, CampaignScope.CampaignService, gameDataManager, null))
                        .ToArray());
                }
            }
            // A missing list on the model is treated as empty, here and in the three loops below.
            foreach (var village in missionModel.Villages ?? new List<VillageSpawnPoint>())
            {
                worldService.AddVillage(village);
            }
            foreach (var treasure in missionModel.Treasures ?? new List<WonderSpawnPoint>())
            {
                worldService.AddTreasure(treasure);
            }
            foreach (var lair in missionModel.MonstersLairs ?? new List<WonderSpawnPoint>())
            {
                worldService.AddMonstersLair(lair);
            }
            foreach (var relic in missionModel.Relics ?? new List<WonderSpawnPoint>())
            {
                worldService.AddRelic(relic);
            }
            // The start castle, when one is created, becomes a mission objective.
            var mainCastle = worldService.CreateStartCastle();
            if (mainCastle != null)
            {
                targetObserver.AddMissionObjective(mainCastle);
            }

            // Every campaign card, bravator cards included, is indexed by id. The player's deck
            // gets only non-bravator cards, and bravator cards go to the bravator deck once the
            // unit services exist.
            foreach (var campaignCard in campaign.Cards.Values)
            {
                missionDataManager.CurrentCampaignCards.Add(campaignCard.Id, campaignCard);
            }
            playerDeckService.InitDeck(campaign.Cards.Values
                .Where(x => !x.CardData.IsBravatorCard)
                .Select(x => playerDeckService.CreateCard(x.Id, x.CardData, x.CampaignBorealUnitData))
                .ToList());
            // The hand is filled only after the deck is initialised.
            playerDeckService.FillHand();

            // Must come before the bravator deck setup below, because StartUnitServices creates
            // BravatorDeckService.
            StartUnitServices(v, mission, missionDataManager, messenger, world);
            v.BravatorDeckService.InitDeck(campaign.Cards.Values.Where(x => x.CardData.IsBravatorCard));

            // Gold and day-night are registered after the unit services, which StartUnitServices
            // has already registered.
            monoService.Register(v.GoldService);
            monoService.Register(v.DayNightService);
            // Stored last, so the scope becomes active only once everything is built.
            _variables = v;
            missionEnvironmentVariables = v;
        }

        public static void End()
        {
            _variables = null;
        }

        /// <summary>
        /// Creates the services that move and fight units. They rely on the map's inner tile points
        /// and on the target observer, fog, player deck and mission services built earlier in
        /// Start.
        /// </summary>
        private static void StartUnitServices(MissionEnvironmentVariables v, Mission mission, MissionDataManager missionDataManager,
            MissionMessenger messenger, World world)
        {
            var mapLocations = mission.Map.GetTilePointsInside();
            v.PathService = new PathService(mapLocations, messenger);
            v.DamageService = new DamageService(messenger, v.TargetObserver);
            v.HealService = new HealService(v.DamageService);
            var unitWorld = new UnitWorld(v.DamageService, v.PathService, v.FogService);
            v.WarriorService = new WarriorService(messenger, unitWorld);
            // Takes the concrete TargetObserver and PlayerDeckService classes through casts.
            v.BossService = new BossService(mission.BossModel, mission.BossSpawnLocation, messenger, unitWorld, (TargetObserver)v.TargetObserver,
                (PlayerDeckService)v.PlayerDeckService);
            v.BravatorService = new BravatorService(messenger, unitWorld, missionDataManager, v.BossService);
            v.WaveService = new WaveService(mission.Waves, messenger, v.BravatorService);
            v.BravatorDeckService = new BravatorDeckService(missionDataManager, v.WaveService, messenger, GameDataManager.Instance);
            // Defeating every wave wins the mission; with a boss, defeating the boss also wins, so
            // either event can end it.
            v.WaveService.OnAllWavesDefeated += v.MissionService.Win;
            if (mission.HasBoss)
            {
                messenger.OnBossDefeated += v.MissionService.Win;
            }
            if (v.BossService.BossUnit is BossFinalUnit finalBoss)
            {
                // The final boss's portal brings its wave part's bravators out again; the walk that ends on the castle loses the
                // mission, whose lose window waits for that walk.
                var bossPart = v.WaveService.WavesToSpawn.SelectMany(x => x.Parts).Last(x => x.BravatorCount.ContainsKey(finalBoss.Data.Code));
                // Every portal respawns that whole part through the bravator service.
                finalBoss.OnPortalCreated += (_, _) => v.BravatorService.SpawnWavePart(bossPart);
                finalBoss.OnStartWalking += (_, e) =>
                {
                    // Center is the point the world was created around; a path through it loses
                    // the mission as soon as the walk starts.
                    if (e.Path.Contains(Point.Center))
                    {
                        v.MissionService.Lose();
                    }
                };
            }
            // A redraw penalty shifts the wave schedule by the penalty amount.
            v.RedrawService.OnWaveSpawnPenalty += penalty => v.WaveService.ShiftWaves(penalty);
            // These five are registered before gold and day-night, which Start registers after
            // this method returns.
            v.MonoService.Register(v.DamageService);
            v.MonoService.Register(v.WarriorService);
            v.MonoService.Register(v.BravatorService);
            v.MonoService.Register(v.WaveService);
            v.MonoService.Register(v.BossService);
        }
    }
}
