/*
 * Starts the lobby controller alone, calls its start handler, and steps 1500 frames. The mission
 * select window must then be listed and the main window gone.
 */
using System.IO;
using System.Linq;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bravator.Tests
{
    public class LobbyTests
    {
        [Fact]
        public void StartFadesIntoMissionSelectWindow()
        {
            Program.Start(new[] { "SceneLobby.LobbyController" });

            Commands.Run("call LobbyController.OnCLick_Start", TextWriter.Null);
            Commands.Run("frames 1500", TextWriter.Null);

            var shown = Commands.Show().Split('\n').Select(line => line.Trim()).ToList();
            Assert.Contains("MissionSelectWindow", shown);
            Assert.DoesNotContain("MainWindow", shown);
        }
    }
}
