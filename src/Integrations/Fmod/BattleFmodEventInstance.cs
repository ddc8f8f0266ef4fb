/*
 * Wraps battle music in an FMOD event instance. A final boss fight uses one fixed event, created
 * in the constructor. Other fights create a new instance on each Start from one of three events,
 * never the one picked last time. Stop lets the sound fade out, and Dispose stops and then
 * releases the instance.
 */
using System;
using System.Linq;
using FMOD;
using FMOD.Studio;
namespace FmodIntegration {
    public class BattleFmodEventInstance : IFmodEventInstance, IDisposable {
        public BattleFmodEventInstance(bool isFinalBossFight) {
            _isFinalBossFight = isFinalBossFight;

            if (_isFinalBossFight) {
                _instance = FmodHelper.CreateInstance(new GUID(_finalBossBattleSoundEventId));
            }
        }

        private static readonly Guid _finalBossBattleSoundEventId = Guid.Parse("bd4f9f63-c789-409a-923c-98ba06135dc4");

        private static readonly Guid[] _battleSoundEventIds = {
            Guid.Parse("e4ccad56-2ba3-4c8d-b123-1538bfbdb511"),
            Guid.Parse("e75fa47a-0809-471c-b05d-888a2d773b51"),
            Guid.Parse("eb781186-db9b-4b92-9ef7-a6856cfbec0f")
        };

        private readonly bool _isFinalBossFight;
        private Guid? _currentBattleSoundEventId;
        private EventInstance _instance;

        public void Start() {
            if (!_isFinalBossFight) {
                // Ordering by random Guids shuffles the ids, and the first entry that passes the
                // filter is taken. On the first Start any id can be chosen. After that the current
                // id is excluded, so with three ids two remain: after the second id, the next is
                // the first or the third.
                _currentBattleSoundEventId = _battleSoundEventIds.OrderBy(_ => Guid.NewGuid())
                                                                 .First(x => _currentBattleSoundEventId.HasValue
                                                                                 ? x != _currentBattleSoundEventId
                                                                                 : true);

                _instance = FmodHelper.CreateInstance(new GUID(_currentBattleSoundEventId.Value));
            }

            // In a final boss fight this restarts the single instance made in the constructor.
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
