/*
 * Base for UI tick events that carry the game speed and frame delta, both fixed at construction;
 * each subclass supplies its own event code, and T names the subclass itself.
 */
using Bravator.Core.Domain.Messengers;

namespace SceneMain.Messengers
{
    public abstract class BaseUiTickEventArgs<T> : IUiEventArgs where T : BaseUiTickEventArgs<T>
    {
        public abstract UiEvent EventCode { get; }

        public float GameSpeed { get; }

        public float DeltaTime { get; }

        protected BaseUiTickEventArgs(float gameSpeed, float deltaTime)
        {
            GameSpeed = gameSpeed;
            DeltaTime = deltaTime;
        }
    }
}
