/*
 * Forwards an ITutorialEvent to mission listeners under the single code
 * MissionEvent.TutorialEventRaised, so any distinction between tutorial events must come from the
 * ITutorialEvent object.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.TutorialEvents;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class TutorialEventRaisedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.TutorialEventRaised;

        public ITutorialEvent TutorialEvent { get; }

        public TutorialEventRaisedEventArgs(ITutorialEvent tutorialEvent)
        {
            TutorialEvent = tutorialEvent;
        }
    }
}
