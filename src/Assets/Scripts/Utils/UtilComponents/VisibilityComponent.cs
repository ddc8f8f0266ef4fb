/*
 * Shows or hides its GameObject from inspector flags for the current mission biome and the time of
 * day. The state is set in Awake and set again at every day and night start through
 * MissionMessenger events. The object is visible only when both the biome flag and the light flag
 * allow it.
 */
using Bravator.Core.GameData.Enums;
using SceneMain;
using System;
using Bravator.Core;
using UnityEngine;
using static Core.MissionEnvironment;

namespace Utils.UtilComponents
{
    public class VisibilityComponent : MonoBehaviour
    {
        /// <summary>
        /// One flag per biome, all visible by default. The mission's biome selects one of them.
        /// </summary>
        [Header("Season")] [SerializeField] private bool Summer = true;
        [SerializeField] private bool Winter = true;
        [SerializeField] private bool Desert = true;
        [SerializeField] private bool Magic = true;

        /// <summary>
        /// Combined with the biome flag by AND, so both must be true.
        /// </summary>
        [Header("Light")] [SerializeField] private bool Day   = true;
        [SerializeField]                   private bool Night = true;

        public void Awake()
        {
            MissionMessenger.OnDayStarted   += OnMissionDayStarted;
            MissionMessenger.OnNightStarted += OnMissionNightStarted;

            // Sets the initial state, because the next day or night event may be a long time away.
            UpdateState();
        }

        private void OnMissionDayStarted(object sender, EventArgs eventArgs)
        {
            UpdateState();
        }

        private void OnMissionNightStarted(object sender, EventArgs eventArgs)
        {
            UpdateState();
        }

        private void UpdateState()
        {
            // While IsActive is false, the object keeps whatever state it has.
            if (!IsActive)
                return;

            bool isTargetActive;
            // A biome outside these four throws, and the object's state is left unchanged.
            switch (MissionDataManager.Mission.SubBiome.Biome)
            {
                case BiomeCode.Summer: 
                    isTargetActive = Summer;
                    break;

                case BiomeCode.Winter:
                    isTargetActive = Winter;
                    break;

                case BiomeCode.Desert:
                    isTargetActive = Desert;
                    break;

                case BiomeCode.Magic:
                    isTargetActive = Magic;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            // For example, in a Winter mission with Winter true and Night false, the object is
            // hidden at night and shown by day.
            switch (TimeController.WorldTimeState)
            {
                case Enums.WorldTimeState.Day:
                    isTargetActive = isTargetActive && Day;
                    break;

                case Enums.WorldTimeState.Night:
                    isTargetActive = isTargetActive && Night;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            // Deactivating does not unsubscribe, so a later day or night event can show the object
            // again.
            gameObject.SetActive(isTargetActive);
        }

        private void OnDestroy()
        {
            // The handlers are removed only when the messenger still exists.
            if (MissionMessenger != null)
            {
                MissionMessenger.OnDayStarted   -= OnMissionDayStarted;
                MissionMessenger.OnNightStarted -= OnMissionNightStarted;
            }
        }
    }
}
