// Stand-in for FMOD Studio's EventDescription: an event of the (bank-less) Studio system and its live instances.
using System.Collections.Generic;

namespace FMOD.Studio
{
    internal sealed class EventData
    {
        internal readonly List<InstanceData> Instances = new();
    }

    public struct EventDescription
    {
        private readonly EventData _data;

        internal EventDescription(EventData data)
        {
            _data = data;
        }

        private bool Valid => _data != null;

        public RESULT createInstance(out EventInstance instance)
        {
            instance = new EventInstance();
            if (!Valid)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            var data = new InstanceData(_data);
            _data.Instances.Add(data);
            instance = new EventInstance(data);
            return RESULT.OK;
        }

        public RESULT getInstanceList(out EventInstance[] array)
        {
            // On an invalid handle this stub gives an empty array, while the FMOD C# wrapper
            // leaves the array null.
            array = new EventInstance[_data?.Instances.Count ?? 0];
            for (var i = 0; i < array.Length; i++)
            {
                array[i] = new EventInstance(_data.Instances[i]);
            }
            return Valid ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }
    }
}
