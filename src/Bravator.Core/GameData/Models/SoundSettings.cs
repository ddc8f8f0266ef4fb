/*
 * Sound settings holding one float value, TimeLeftToPlayTickTokSec.
 */
namespace Bravator.Core.GameData.Models
{
    public class SoundSettings
    {
        public float TimeLeftToPlayTickTokSec { get; set; }
    }
}
