/*
 * Maps an in-game event code to a log message code, the importance of that message and a speech
 * code.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class InGameEventModel
    {
        public InGameEventCode Code { get; set; }
        public string LogMessageCode { get; set; }
        public LogMessageImportance LogMessageImportance { get; set; }
        public string SpeechCode { get; set; }
    }
}
