/*
 * Log entry for a vault event. Its icon is the indicator icon of the vault's building model, and
 * its message and importance come from the event model. It has no hover card.
 */
using Core;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.InGameEventParameters;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;

namespace SceneMain.InGameLogEntries
{
    public class VaultLogEntry : ILogEntry
    {
        public string IconName { get; }
        public string Message { get; }
        public LogMessageImportance Importance { get; }
        public ICardData HoverCardData => null;

        public VaultLogEntry(InGameEventModel inGameEventModel, VaultInGameEventParameters parameters)
        {
            IconName = parameters.Vault.BuildingModel.IndicatorIconName;
            // The translation is used without string.Format, so the message takes no arguments.
            Message = LocalizationDataManager.Translate(inGameEventModel.LogMessageCode);
            Importance = inGameEventModel.LogMessageImportance;
        }
    }
}
