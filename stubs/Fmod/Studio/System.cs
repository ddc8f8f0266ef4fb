// Stand-in for FMOD Studio's System and its global parameters. No banks are loaded here, so every event id but the null
// one, every bus path under "bus:/" and every global parameter name is taken to exist; a global parameter never set
// reads as 0. update() ends the released instances still playing that started in another frame: a silent sound lasts
// the frame it started in.
using System.Collections.Generic;
using System.Linq;

namespace FMOD.Studio
{
    public struct PARAMETER_ID
    {
        public uint data1;
        public uint data2;
    }

    public struct PARAMETER_DESCRIPTION
    {
        public PARAMETER_ID id;
    }

    internal sealed class StudioData
    {
        internal readonly Dictionary<GUID, EventData> Events = new();
        internal readonly Dictionary<string, BusData> Buses = new();
        internal readonly List<string> ParameterNames = new();
        internal readonly Dictionary<string, float> ParameterValues = new();
    }

    public struct System
    {
        private const string BusPathPrefix = "bus:/";

        private readonly StudioData _data;

        internal System(StudioData data)
        {
            _data = data;
        }

        public RESULT getEventByID(GUID id, out EventDescription description)
        {
            description = new EventDescription();
            if (_data == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            if (id.IsNull)
            {
                return RESULT.ERR_EVENT_NOTFOUND;
            }
            if (!_data.Events.TryGetValue(id, out var eventData))
            {
                eventData = new EventData();
                _data.Events.Add(id, eventData);
            }
            description = new EventDescription(eventData);
            return RESULT.OK;
        }

        public RESULT getBus(string path, out Bus bus)
        {
            bus = new Bus();
            if (_data == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            if (path == null || !path.StartsWith(BusPathPrefix))
            {
                return RESULT.ERR_EVENT_NOTFOUND;
            }
            if (!_data.Buses.TryGetValue(path, out var busData))
            {
                busData = new BusData();
                _data.Buses.Add(path, busData);
            }
            bus = new Bus(busData);
            return RESULT.OK;
        }

        public RESULT getParameterDescriptionByName(string name, out PARAMETER_DESCRIPTION parameter)
        {
            parameter = new PARAMETER_DESCRIPTION();
            if (_data == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            if (string.IsNullOrEmpty(name))
            {
                return RESULT.ERR_EVENT_NOTFOUND;
            }
            var index = _data.ParameterNames.IndexOf(name);
            if (index < 0)
            {
                index = _data.ParameterNames.Count;
                _data.ParameterNames.Add(name);
            }
            // Here a parameter's id is one more than the position at which its name was first
            // looked up, so the first name gets data1 1, and data2 stays 0; FMOD instead takes
            // parameter ids from the loaded banks.
            parameter.id.data1 = (uint)index + 1;
            return RESULT.OK;
        }

        public RESULT setParameterByID(PARAMETER_ID id, float value)
        {
            var result = FindParameter(id, out var name);
            if (result == RESULT.OK)
            {
                _data.ParameterValues[name] = value;
            }
            return result;
        }

        public RESULT getParameterByName(string name, out float value)
        {
            value = 0;
            if (_data == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            if (string.IsNullOrEmpty(name))
            {
                return RESULT.ERR_EVENT_NOTFOUND;
            }
            _data.ParameterValues.TryGetValue(name, out value);
            return RESULT.OK;
        }

        public RESULT update()
        {
            if (_data == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            foreach (var eventData in _data.Events.Values)
            {
                foreach (var instance in eventData.Instances.Where(x => x.Released && x.StartFrame != UnityEngine.Time.frameCount).ToList())
                {
                    instance.State = PLAYBACK_STATE.STOPPED;
                    instance.Free();
                }
            }
            return RESULT.OK;
        }

        private RESULT FindParameter(PARAMETER_ID id, out string name)
        {
            name = null;
            if (_data == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            if (id.data1 == 0 || id.data1 > _data.ParameterNames.Count || id.data2 != 0)
            {
                return RESULT.ERR_INVALID_PARAM;
            }
            name = _data.ParameterNames[(int)id.data1 - 1];
            return RESULT.OK;
        }
    }
}
