// Stand-in for FMOD's core GUID and RESULT: an event id wrapping a System.Guid, and the result codes the stand-in gives.
namespace FMOD
{
    public struct GUID : System.IEquatable<GUID>
    {
        private readonly System.Guid _value;

        public GUID(System.Guid guid)
        {
            _value = guid;
        }

        public bool IsNull => _value == System.Guid.Empty;

        public bool Equals(GUID other) => _value == other._value;

        public override bool Equals(object obj) => obj is GUID other && Equals(other);

        public override int GetHashCode() => _value.GetHashCode();

        public static bool operator ==(GUID a, GUID b) => a.Equals(b);

        public static bool operator !=(GUID a, GUID b) => !a.Equals(b);

        public override string ToString() => "{" + _value + "}";
    }

    public enum RESULT
    {
        OK,
        ERR_EVENT_NOTFOUND,
        ERR_INVALID_HANDLE,
        ERR_INVALID_PARAM
    }
}
