// Stand-in for FMOD Studio's Bus: a mixer bus found by path that keeps its volume (1 until set) and mixes nothing.
namespace FMOD.Studio
{
    internal sealed class BusData
    {
        internal float Volume = 1f;
    }

    public struct Bus
    {
        private readonly BusData _data;

        internal Bus(BusData data)
        {
            _data = data;
        }

        public RESULT setVolume(float volume)
        {
            if (_data == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            _data.Volume = volume;
            return RESULT.OK;
        }

        public RESULT getVolume(out float volume)
        {
            volume = _data?.Volume ?? 0f;
            return _data != null ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }
    }
}
