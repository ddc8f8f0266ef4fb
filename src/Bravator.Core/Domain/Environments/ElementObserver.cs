/*
 * Keeps one level per element code for the running mission and notifies the messenger after each
 * change.
 */
using System;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Environments
{
    public class ElementObserver
    {
        private readonly MissionMessenger _messenger;

        public ElementObserver(MissionMessenger messenger)
        {
            _messenger = messenger;
            // One slot is allocated for each ElementCode value, so the index is the enum's numeric
            // value.
            ElementLevels = new int[Enum.GetValues(typeof(ElementCode)).Length];
        }

        public int[] ElementLevels { get; }

        public void AddElement(ElementCode code, int level)
        {
            var index = (int)code;
            // Index 0, codes outside the array and zero amounts change nothing and send no event.
            if (index <= 0 || index >= ElementLevels.Length || level == 0)
            {
                return;
            }
            // Levels are clamped at zero, so a level of 2 given -5 becomes 0.
            ElementLevels[index] = Math.Max(0, ElementLevels[index] + level);
            _messenger.Invoke(new OverallElementsChangedEventArgs());
        }
    }
}
