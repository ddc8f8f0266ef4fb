/*
 * Checks menu audio and the Steam score path in the running game. Each test starts a scene with
 * Program.Start or the mission helpers and drives it with console commands through Commands.Run.
 * It then counts FMOD event instances that are in the PLAYING state. Playing is internal so that
 * other tests can count tracks the same way. The Steam test listens to Debug.Logged to see which
 * steps SendScore reached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bravator.Core.GameData.Enums;
using FmodIntegration;
using FMOD.Studio;
using FMODUnity;
using Host;
using SteamIntegration;
using UnityEngine;
using Xunit;

namespace Bravator.Tests
{
    public class AudioSteamTests
    {
        private static readonly Guid MenuClickEventId = new Guid("ca5250cb-b358-4551-9b9e-467f9b03ba4c");
        private static readonly Guid MenuMusicEventId = new Guid("a0f6c6f0-09c5-47d5-9477-8a81bb4a5eed");

        private static PLAYBACK_STATE State(EventInstance instance)
        {
            instance.getPlaybackState(out var state);
            return state;
        }

        /// <summary>
        /// Lists every instance of the event by its GUID and keeps only those whose state is
        /// PLAYING, so starting, stopping or stopped instances are not counted.
        /// </summary>
        internal static EventInstance[] Playing(Guid eventId)
        {
            RuntimeManager.GetEventDescription(new FMOD.GUID(eventId)).getInstanceList(out var instances);
            return Array.FindAll(instances, x => State(x) == PLAYBACK_STATE.PLAYING);
        }

        [Fact]
        public void ButtonClickPlaysTheMenuClickOnce()
        {
            Program.Start(new[] { "AudioBtnEvents" });

            // Counted before the click so that the check below looks only at the one instance the
            // click adds.
            var playingBefore = Playing(MenuClickEventId).Length;

            Commands.Run("call AudioBtnEvents.OnClickAudio", TextWriter.Null);

            Assert.Equal(playingBefore + 1, Playing(MenuClickEventId).Length);

            // After one frame the click sound must be over, which leaves no playing instance at
            // all rather than just the count from before.
            Commands.Run("frames 1", TextWriter.Null);

            Assert.Empty(Playing(MenuClickEventId));
        }

        [Fact]
        public void TheMenuMusicStopsWhenTheMenuGoesIntoABattle()
        {
            MissionTests.StartMissionScene();

            Assert.Empty(Playing(MenuMusicEventId));
        }

        [Fact]
        public void ScoreIsNotSentWithoutSteam()
        {
            var log = new List<string>();
            Action<string, LogType> onLogged = (message, type) => log.Add(message);
            // Debug.Logged is static, so the handler is removed in finally even if SendScore
            // throws, which keeps it from collecting messages in later tests.
            Debug.Logged += onLogged;
            try
            {
                new SteamScoreIntegration().SendScore(FactionCode.Medieval, 120);
            }
            finally
            {
                Debug.Logged -= onLogged;
            }

            Assert.False(SteamManager.Initialized);
            // Together these checks show that SendScore logged its call but stopped before any
            // leaderboard lookup while SteamManager is not initialized.
            Assert.Contains(log, x => x.EndsWith("SendScore: factionCode=Medieval, score=120."));
            Assert.DoesNotContain(log, x => x.Contains("FindLeaderboard"));
        }
    }
}
