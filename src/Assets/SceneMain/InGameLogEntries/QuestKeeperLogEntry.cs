/*
 * Log entry for a quest line event. Its icon comes from the entity holding the quests, and its
 * message and importance come from the event model. It has no hover card.
 */
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.InGameEventParameters;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;

namespace SceneMain.InGameLogEntries
{
    public class QuestKeeperLogEntry : ILogEntry
    {
        public string IconName { get; }
        public string Message { get; }
        public LogMessageImportance Importance { get; }
        public ICardData HoverCardData => null;

        public QuestKeeperLogEntry(InGameEventModel inGameEventModel, QuestLineInGameEventParameters parameters)
        {
            IconName = parameters.QuestLine.EntityWithQuests.Icon;
            // The translation is not passed through string.Format, so any braces in it appear
            // literally.
            Message = LocalizationDataManager.Translate(inGameEventModel.LogMessageCode);
            Importance = inGameEventModel.LogMessageImportance;
        }
    }
}
