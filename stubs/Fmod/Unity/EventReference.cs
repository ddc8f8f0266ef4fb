// Stand-in for FMOD for Unity's EventReference: the event a component field points at (null when unset).
namespace FMODUnity
{
    [global::System.Serializable]
    public struct EventReference
    {
        public FMOD.GUID Guid;

        public bool IsNull => Guid.IsNull;
    }
}
