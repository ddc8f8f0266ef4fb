// Stand-in for FMOD Studio's EventInstance: a handle to one instance of an event that keeps its playback state and
// parameters and plays nothing. A stop takes no time in either mode (there is no sound to fade). A released instance is
// freed once stopped; one still playing ends at the Studio update of a later frame (its silent sound lasts the frame it
// started in). A parameter never set reads as 0.
using System.Collections.Generic;

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    public enum PLAYBACK_STATE
    {
        PLAYING,
        STOPPED
    }

    internal sealed class InstanceData
    {
        internal readonly EventData Event;
        internal readonly Dictionary<string, float> Parameters = new();
        internal PLAYBACK_STATE State = PLAYBACK_STATE.STOPPED;
        internal bool Released;
        internal bool Freed;
        internal int StartFrame;

        internal InstanceData(EventData eventData)
        {
            Event = eventData;
        }

        internal void Free()
        {
            Freed = true;
            Event.Instances.Remove(this);
        }
    }

    public struct EventInstance
    {
        private readonly InstanceData _data;

        internal EventInstance(InstanceData data)
        {
            _data = data;
        }

        public bool isValid() => _data != null && !_data.Freed;

        public RESULT start()
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            _data.State = PLAYBACK_STATE.PLAYING;
            _data.StartFrame = UnityEngine.Time.frameCount;
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            _data.State = PLAYBACK_STATE.STOPPED;
            if (_data.Released)
            {
                _data.Free();
            }
            return RESULT.OK;
        }

        public RESULT release()
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            _data.Released = true;
            if (_data.State == PLAYBACK_STATE.STOPPED)
            {
                _data.Free();
            }
            return RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            state = isValid() ? _data.State : PLAYBACK_STATE.STOPPED;
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT setParameterByName(string name, float value)
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            if (string.IsNullOrEmpty(name))
            {
                return RESULT.ERR_EVENT_NOTFOUND;
            }
            _data.Parameters[name] = value;
            return RESULT.OK;
        }

        public RESULT getParameterByName(string name, out float value)
        {
            value = 0;
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            if (string.IsNullOrEmpty(name))
            {
                return RESULT.ERR_EVENT_NOTFOUND;
            }
            _data.Parameters.TryGetValue(name, out value);
            return RESULT.OK;
        }
    }
}
