/*
 * Tick payload for UiEvent.UiTick, with the same game speed and delta time fields as the mission
 * tick.
 */
using Bravator.Core.Domain.Messengers;

namespace SceneMain.Messengers
{
    public class UiTickEventArgs : BaseUiTickEventArgs<UiTickEventArgs>
    {
        public override UiEvent EventCode => UiEvent.UiTick;
        
        public UiTickEventArgs(float gameSpeed, float deltaTime) : base(gameSpeed, deltaTime)
        {
        }
    }
}
