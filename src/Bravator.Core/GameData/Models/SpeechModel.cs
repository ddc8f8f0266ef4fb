/*
 * Speech definition holding a speaker face code, phrases, a float start delay and an integer
 * appear percent.
 */
namespace Bravator.Core.GameData.Models
{
    public class SpeechModel
    {
        public string Code { get; set; }
        public string SpeakerFaceCode { get; set; }
        public string[] Phrases { get; set; }
        public float SpeechStartDelay { get; set; }
        public int SpeechAppearPercent { get; set; }
    }
}
