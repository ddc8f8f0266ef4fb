using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Units.BossFinal;
using Bravator.Core.GameData;
using Host;
using Xunit;
using MissionEnvironment = Core.MissionEnvironment;

namespace Bravator.Tests
{
    // The final boss's battle is behind the demo gate: these tests open it with the gate off and close the gate again.
    public class FinalBossTests
    {
        private static string Run(params string[] lines) => GameRunTests.Run(lines);

        private static void RunUntil(Func<bool> condition) => UnitTests.RunUntil(condition);

        private static bool WinLoseShown => UnitTests.WinLoseShown;

        // Its two waves brought forward at once, their bravators banished: the boss awakes in its castle (its intro's clip
        // event fired as the engine fires it); then at triple speed.
        private static BossFinalUnit StartTheFinalBattle()
        {
            MissionTests.StartMissionScene(node: campaign =>
            {
                // The gate is turned off inside the node choice, so it is already off when the
                // second act's node is taken; each test turns it back on.
                GameDataManager.Instance.Settings.IsDemo = false;
                return UnitTests.SecondActNode(campaign, 2);
            });
            MissionEnvironment.WaveService.SpeedUpNextWave();
            Run("frames 2");
            // The two frames between the calls let the first wave come before the second is
            // brought forward.
            MissionEnvironment.WaveService.SpeedUpNextWave();
            Run("frames 2");
            // No wave bravators are left to take part in the boss fight.
            MissionEnvironment.BravatorService.KillAllBravator();
            Run("call BossFinalAnimator.FinishIntro", "frames 60", "key Alpha3");
            return (BossFinalUnit)MissionEnvironment.BossService.BossUnit;
        }

        // Dawn: it leaves its castle, which stays destroyed; the phase change's clip events fired as the engine fires them.
        private static void LeaveTheCastleAtDawn()
        {
            // One whole night length brings the clock to dawn.
            MissionEnvironment.DayNightService.Tick(World.DefaultNightLengthSec);
            Assert.Contains("_unitPhaseStuff", Run("frames 2"));
            Assert.Contains("_destroyedCastlePrefab(Clone)", Run("call BossFinalAnimator.FinishChangePhase", "frames 60"));
            Run("call BossFinalAnimator.FinishWalkPhaseIntro", "frames 60");
        }

        // The walk's clip event fired once it is ready (or the walk skipped with Space): the boss walks its path.
        private static Point[] Walk(BossFinalUnit boss, string command = "call BossFinalAnimator.StartWalk")
        {
            var paths = new List<Point[]>();
            // Only the first walk's path is kept, since the handler is removed as soon as one
            // arrives.
            EventHandler<BossFinalWalkEventArgs> started = (_, e) => paths.Add(e.Path.ToArray());
            boss.OnStartWalking += started;
            RunUntil(() => paths.Count > 0);
            boss.OnStartWalking -= started;
            Run("frames 60", command);
            // The walk is over when the boss stands on its path's last point.
            RunUntil(() => boss.Location == paths[0].Last());
            return paths[0];
        }

        [Fact]
        public void AtNightTheFinalBossCastsAPortalAndACurseFromItsCastleAtDawnItWalksOutAndItsDeathWins()
        {
            try
            {
                var boss = StartTheFinalBattle();
                var day = Run("frames 2");
                Assert.Contains("_castlePhaseStuff", day);
                Assert.DoesNotContain("CastBar", day);

                // Night: its cast bar fills; the portal brings its wave part's bravators out beside it, the curse goes into the draw deck.
                RunUntil(() => MissionEnvironment.DayNightService.IsNight);
                Assert.Contains("CastBar", Run("frames 2"));
                var portals = new List<Point>();
                // Subscribed only once the cast bar shows, so only this night's portal is
                // recorded.
                MissionEnvironment.MissionMessenger.OnBravatorGroupSpawned += (_, e) => portals.Add(e.Location);
                RunUntil(() => portals.Count > 0);
                // The portal is the only group spawned, and it opens on the boss's own tile.
                Assert.Equal(boss.Location, Assert.Single(portals));
                Assert.Equal(2, MissionEnvironment.BravatorService.Bravators.Count);
                // Banished so that only the curse is left to wait for.
                MissionEnvironment.BravatorService.KillAllBravator();
                var added = new List<Bravator.Core.Domain.EventArguments.CardAddedEventArgs>();
                MissionEnvironment.MissionMessenger.OnCardAdded += (_, e) => added.Add(e);
                RunUntil(() => added.Count > 0);
                Assert.True(Assert.Single(added).ToDeck);
                Assert.Equal("curse_raiders", MissionEnvironment.MissionDataManager.MissionCards[added[0].MissionCardId].CardData.Code);

                LeaveTheCastleAtDawn();
                // The first walk from the castle takes the boss through (5, 0) to (4, 0).
                Assert.Equal(new[] { new Point(5, 0), new Point(4, 0) }, Walk(boss));

                boss.Kill();
                RunUntil(() => WinLoseShown);
                Assert.Contains("_titleText [text: \"Victory\"]", Run("frames 240"));
                // The map that the scene's reload opens says the campaign is won, and its button finishes it.
                Assert.Contains("_title [text: \"The campaign is won\"]", Run("click _continieButton", "frames 180"));
                Assert.Contains("_victoryTitle [text: \"Kingdom Victory\"]", Run("click NotifyWindow/_continueButton", "click _activateNodeButton/_button", "frames 180"));
            }
            finally
            {
                // Restored even when an assertion throws, so later tests see the gate on.
                GameDataManager.Instance.Settings.IsDemo = true;
            }
        }

        [Fact]
        public void TheFinalBossWalkingOntoTheCastleLosesTheMissionWhoseWindowWaitsForTheWalk()
        {
            try
            {
                var boss = StartTheFinalBattle();
                // A full day length here, then the night length in LeaveTheCastleAtDawn, brings
                // the clock round to dawn without waiting for it.
                MissionEnvironment.DayNightService.Tick(World.DefaultDayLengthSec);
                LeaveTheCastleAtDawn();
                Walk(boss);
                Walk(boss);
                Assert.False(WinLoseShown);

                // The third walk, skipped with Space, ends on the castle at the centre.
                Assert.Equal(new[] { new Point(1, 0), Point.Center }, Walk(boss, "key Space"));
                Run("frames 300");
                // Three hundred frames after the skip there is still no window: the defeat waits
                // for the walk to finish.
                Assert.False(WinLoseShown);
                RunUntil(() => WinLoseShown);
                Assert.Contains("_titleText [text: \"Defeat\"]", Run("frames 240"));
            }
            finally
            {
                GameDataManager.Instance.Settings.IsDemo = true;
            }
        }
    }
}
