/*
 * Log entry for a fatigue change. The icon is the image of the status linked to the Fatigue
 * attribute. The message is the translated log template with the fatigue difference as its
 * argument, and there is no hover card.
 */
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.InGameEventParameters;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;

namespace SceneMain.InGameLogEntries
{
    public class FatigueLogEntry : ILogEntry
    {
        public string IconName { get; }
        public string Message { get; }
        public LogMessageImportance Importance { get; }
        public ICardData HoverCardData => null;

        public FatigueLogEntry(InGameEventModel inGameEventModel, FatigueChangedInGameEventParameters parameters)
        {
            // Two lookups are needed: the attribute supplies a StatusCode, and that status
            // supplies the icon image.
            var attribute = GlobalScope.GameDataManager.Attributes.GetItem(AttributeEnum.Fatigue);
            var status = GlobalScope.GameDataManager.Statuses.GetItem(attribute.StatusCode);

            IconName = status.Image;
            Message = GetFormattedMessage(inGameEventModel, parameters.FatigueDifference);
            Importance = inGameEventModel.LogMessageImportance;
        }

        private string GetFormattedMessage(InGameEventModel inGameEventModel, int fatigueDifference)
        {
            // The difference fills {0} with default integer formatting, so a negative value shows
            // a minus sign.
            return string.Format(LocalizationDataManager.Translate(inGameEventModel.LogMessageCode), fatigueDifference);
        }
    }
}
