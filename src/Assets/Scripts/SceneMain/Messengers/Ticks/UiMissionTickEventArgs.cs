/*
 * Tick payload for UiEvent.UiMissionTick, passing game speed and frame delta time to the shared
 * tick base.
 */
using Bravator.Core.Domain.Messengers;

namespace SceneMain.Messengers
{
    public class UiMissionTickEventArgs : BaseUiTickEventArgs<UiMissionTickEventArgs>
    {
        public override UiEvent EventCode => UiEvent.UiMissionTick;

        public UiMissionTickEventArgs(float gameSpeed, float deltaTime) : base(gameSpeed, deltaTime)
        {
        }
    }
}
