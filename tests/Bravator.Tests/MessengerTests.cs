/*
 * A mission component that counts its init and update calls is made after the UI messenger starts
 * and the engine loop resets. It gets exactly one of each, and after it is destroyed and a frame
 * passes, it gets no more.
 */
using Bravator.Core.Domain.Messengers.MissionConsumers;
using SceneMain.Components;
using SceneMain.Messengers;
using UnityEngine;
using Xunit;

namespace Bravator.Tests
{
    public class MessengerTests
    {
        private class MissionListener : MissionMonoBehaviour, IOnMissionInitConsumer
        {
            /// <summary>
            /// Counts calls, so the assertions can tell one delivery from none or two.
            /// </summary>
            public int Inits;
            public int Updates;

            public void OnMissionInit()
            {
                Inits++;
            }

            protected override void OnUpdate()
            {
                Updates++;
            }
        }

        [Fact]
        public void AMissionComponentHearsTheMessengersFromAwakeUntilItIsDestroyed()
        {
            var variables = UnitTests.StartTestMission();
            UiMessenger.Start();
            EngineLoop.Reset();
            var listener = new GameObject("listener").AddComponent<MissionListener>();

            variables.MissionMessenger.MissionInitialised();
            UiMessenger.UiTick(1f, 0.1f);
            Assert.Equal(1, listener.Inits);
            Assert.Equal(1, listener.Updates);

            Object.Destroy(listener.gameObject);
            // The frame lets the destroy take effect before the messengers are fired again.
            EngineLoop.Frame();
            variables.MissionMessenger.MissionInitialised();
            UiMessenger.UiTick(1f, 0.1f);
            Assert.Equal(1, listener.Inits);
            Assert.Equal(1, listener.Updates);
        }
    }
}
