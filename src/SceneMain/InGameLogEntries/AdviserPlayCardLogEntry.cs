/*
 * Builds a log line for an adviser adding a card: the fraction's adviser icon, a message naming
 * the adviser and the card, and the added card shown on hover.
 */
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.InGameEventParameters;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;

namespace SceneMain.InGameLogEntries
{
    public class AdviserPlayCardLogEntry : ILogEntry
    {
        public AdviserPlayCardLogEntry(
            InGameEventModel inGameEventModel,
            AdviserPlayCardInGameEventParameters parameters)
        {
            var adviserName = LocalizationDataManager.Translate(parameters.AdviserModel.TitleTranslation);
            var addedCardName = LocalizationDataManager.Translate(parameters.AddedCardModel.TitleTranslation);
            var message = LocalizationDataManager.Translate(inGameEventModel.LogMessageCode);

            // The icon belongs to the adviser's fraction, looked up by its FractionCode.
            IconName = GlobalScope.GameDataManager.Fractions[parameters.AdviserModel.FractionCode].AdviserIconName;
            HoverCardData = parameters.AddedCardModel;
            // In the template, {0} is the translated adviser title and {1} is the added card's
            // translated title.
            Message = string.Format(message, adviserName, addedCardName);
            Importance = inGameEventModel.LogMessageImportance;
        }

        public string IconName { get; }
        public string Message { get; }
        public LogMessageImportance Importance { get; }
        public ICardData HoverCardData { get; }
    }
}
