/*
 * Log entry for a card played by the bravator side. The icon comes from the current mission's
 * bravator commander. The message is the event's translated template filled with the translated
 * card title. The played card is kept for hover preview. All values are computed once in the
 * constructor.
 */
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.InGameEventParameters;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using Core;

namespace SceneMain.InGameLogEntries
{
    public class BravatorCardLogEntry : ILogEntry
    {
        public string IconName { get; }
        public string Message { get; }
        public LogMessageImportance Importance { get; }
        public ICardData HoverCardData { get; }

        public BravatorCardLogEntry(InGameEventModel inGameEventModel, BravatorCardPlayedInGameEventParameters parameters)
        {
            IconName = GetMissionBravatorCommanderIconName();
            Message = GetFormattedMessage(inGameEventModel, parameters.CardData.TitleTranslation);
            Importance = inGameEventModel.LogMessageImportance;
            HoverCardData = parameters.CardData;
        }

        /// <summary>
        /// Reads the current mission through the static MissionEnvironment and falls back to a
        /// default icon path when the mission has no commander code.
        /// </summary>
        private string GetMissionBravatorCommanderIconName()
        {
            return string.IsNullOrEmpty(MissionEnvironment.MissionDataManager.Mission.BravatorCommanderCode)
                ? "bravator_commanders_icons/bravator_commander_default"
                : GlobalScope.GameDataManager.BravatorCommanders.GetItem(
                        MissionEnvironment.MissionDataManager.Mission.BravatorCommanderCode)
                    .MissionInfoIcon;
        }

        private string GetFormattedMessage(InGameEventModel inGameEventModel, string cardTitleTranslation)
        {
            var message = LocalizationDataManager.Translate(inGameEventModel.LogMessageCode);
            var cardName = LocalizationDataManager.Translate(cardTitleTranslation);
            // The translated card name fills {0} of the translated log template.
            return string.Format(message, cardName);
        }
    }
}
