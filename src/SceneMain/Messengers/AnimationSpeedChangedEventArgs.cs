/*
 * Signals an animation speed change with no payload; Empty creates a new instance on every access.
 */
using Bravator.Core.Domain.Messengers;

namespace SceneMain.Messengers
{
    public class AnimationSpeedChangedEventArgs : IEventArgs
    {
        public static AnimationSpeedChangedEventArgs Empty => new AnimationSpeedChangedEventArgs();
    }
}
