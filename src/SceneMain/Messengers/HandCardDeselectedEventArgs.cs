/*
 * A UI event with no payload that reports the HandCardDeselected event code.
 */
using Bravator.Core.Domain.Messengers;

namespace SceneMain.Messengers
{
    public class HandCardDeselectedEventArgs : IUiEventArgs
    {
        /// <inheritdoc />
        public UiEvent EventCode => UiEvent.HandCardDeselected;
    }
}
