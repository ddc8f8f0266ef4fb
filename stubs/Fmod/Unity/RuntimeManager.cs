// Stand-in for FMOD for Unity's RuntimeManager: the one Studio system of the game, started on first use, with its
// helpers. Like the real one it lives on a hidden object kept across scene loads and updates the system every frame.
using System;
using FMOD;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    public class RuntimeManager : MonoBehaviour
    {
        private static readonly StudioData _studio = new();
        private static RuntimeManager _instance;

        public static FMOD.Studio.System StudioSystem
        {
            get
            {
                if (_instance == null)
                {
                    var holder = new GameObject("FMOD.UnityIntegration.RuntimeManager");
                    holder.hideFlags = HideFlags.HideInHierarchy;
                    DontDestroyOnLoad(holder);
                    _instance = holder.AddComponent<RuntimeManager>();
                }
                // The real manager initialises the FMOD core and Studio systems and may load banks
                // from its settings; this stub wraps the static in-memory state and loads nothing.
                return new FMOD.Studio.System(_studio);
            }
        }

        public static EventDescription GetEventDescription(GUID guid)
        {
            if (StudioSystem.getEventByID(guid, out var description) != RESULT.OK)
            {
                throw new EventNotFoundException(guid.ToString());
            }
            return description;
        }

        public static EventInstance CreateInstance(GUID guid)
        {
            GetEventDescription(guid).createInstance(out var instance);
            return instance;
        }

        public static void PlayOneShot(GUID guid)
        {
            // The real PlayOneShot also takes a position (zero by default) and sets the instance's
            // 3D attributes from it; this stub has no position.
            var instance = CreateInstance(guid);
            instance.start();
            instance.release();
        }

        public static void PlayOneShot(EventReference eventReference)
        {
            PlayOneShot(eventReference.Guid);
        }

        public static Bus GetBus(string path)
        {
            if (StudioSystem.getBus(path, out var bus) != RESULT.OK)
            {
                throw new BusNotFoundException(path);
            }
            return bus;
        }

        private void Update()
        {
            if (_instance == this)
            {
                StudioSystem.update();
            }
        }
    }

    public class EventNotFoundException : Exception
    {
        public EventNotFoundException(string id) : base("FMOD Studio event not found '" + id + "'")
        {
        }
    }

    public class BusNotFoundException : Exception
    {
        public BusNotFoundException(string path) : base("FMOD Studio bus not found '" + path + "'")
        {
        }
    }
}
