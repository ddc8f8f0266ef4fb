/*
 * A state of the village-captured window that is advanced each frame by the elapsed time; the enum
 * names the stages Appear, Transition and FadeOut.
 */
using UnityEngine;

namespace SceneMain.Windows.VillageCaptured
{
    public interface IVillageCapturedWindowState
    {
        void Update(float deltaTime);
    }

    public enum VillageCapturedState
    {
        Appear = 0,
        Transition = 1,
        FadeOut = 2
    }
}
