using System.IO;
using System.Linq;
using Host;
using Xunit;
using MissionEnvironment = Core.MissionEnvironment;

namespace Bravator.Tests
{
    public class RuleTests
    {
        // F4 (J78) adds the immunity perk, whose Defence keeps every hit of the waves off the undefended castle.
        [Fact]
        public void WithF4TheWavesLeaveTheUndefendedCastleWhole()
        {
            var main = MissionTests.StartMissionScene();
            var castle = MissionEnvironment.TargetObserver.MissionObjectives[0];
            Commands.Run("key F4", TextWriter.Null);
            Assert.Contains("StatusIcon [image: perk_damage_immune]", Commands.Show());
            Commands.Run("key Alpha3", TextWriter.Null);
            Commands.Run("frames 2400", TextWriter.Null);

            Assert.NotEmpty(main.BravatorController.AllBravator);
            Assert.Equal(castle.Health, castle.CurrentHealth);
        }
    }
}
