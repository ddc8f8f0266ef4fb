/*
 * Log entry for a wave event. The icon is the clan icon from the wave's first spawn part, and the
 * message and importance come from the event model. It has no hover card.
 */
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.InGameEventParameters;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;

namespace SceneMain.InGameLogEntries
{
    public class WaveLogEntry : ILogEntry
    {
        public string IconName { get; }
        public string Message { get; }
        public LogMessageImportance Importance { get; }
        public ICardData HoverCardData => null;

        public WaveLogEntry(InGameEventModel inGameEventModel, WaveInGameEventParameters parameters)
        {
            // Only Parts[0] decides the icon, so the wave needs at least one part and the clans of
            // later parts are not shown.
            var bravatorClanCode = parameters.Wave.Parts[0].BravatorSpawnPoint.BravatorClanSpawnInfo.BravatorClanCode;
            BravatorClanModel bravatorClan = GlobalScope.GameDataManager.BravatorClans.GetItem(bravatorClanCode);
            IconName = bravatorClan.IconImage;
            Message = LocalizationDataManager.Translate(inGameEventModel.LogMessageCode);
            Importance = inGameEventModel.LogMessageImportance;
        }
    }
}
