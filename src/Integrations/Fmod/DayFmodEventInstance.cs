/*
 * Owns one FMOD event instance created from a given GUID. Both start methods start that same
 * instance, Stop fades it out, and Dispose stops and releases it.
 */
using System;
using FMOD;
using FMOD.Studio;
using FMODUnity;
namespace FmodIntegration {
    public class DayFmodEventInstance : IFmodEventInstance, IDisposable {
        EventInstance _instance;

        public DayFmodEventInstance(GUID guid) {
            _instance = FmodHelper.CreateInstance(guid);
        }

        public void StartDay() {
            _instance.start();
        }

        public void StartSuspense() {
            _instance.start();
        }

        public void Stop() {
            _instance.stop(STOP_MODE.ALLOWFADEOUT);
        }

        public void Dispose() {
            Stop();
            _instance.release();
        }
    }
}
