/*
 * Event payload that carries the quest line concerned, set once when constructed.
 */
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.InGameEventParameters
{
    public class QuestLineInGameEventParameters : IInGameEventParameters
    {
        public IQuestLine QuestLine { get; }

        public QuestLineInGameEventParameters(IQuestLine questLine)
        {
            QuestLine = questLine;
        }
    }
}
