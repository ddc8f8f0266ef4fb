/*
 * Payload for UiEvent.HandCardSelected, carrying the MissionCard picked from the hand.
 */
using Bravator.Core.Domain;
using Bravator.Core.Domain.Messengers;

namespace SceneMain.Messengers
{
    public class HandCardSelectedEventArgs : IUiEventArgs
    {
        public UiEvent EventCode => UiEvent.HandCardSelected;
        public MissionCard MissionCard { get; }

        public HandCardSelectedEventArgs(MissionCard missionCard)
        {
            MissionCard = missionCard;
        }
    }
}
