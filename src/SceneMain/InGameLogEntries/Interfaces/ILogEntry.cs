/*
 * Read-only data for one in-game log line: icon name, message, importance and the card data shown
 * on hover.
 */
using Bravator.Core.Domain.Cards;
using Bravator.Core.GameData.Enums;

namespace SceneMain.InGameLogEntries
{
    public interface ILogEntry
    {
        string IconName { get; }
        string Message { get;}
        LogMessageImportance Importance { get; }
        ICardData HoverCardData { get; }
    }
}
