/*
 * Data model for one vault opening view: its code and three image names.
 */
namespace Bravator.Core.GameData.Models
{
    public class VaultOpenViewModel
    {
        public string Code { get; set; }
        public string OpenStartImage { get; set; }
        public string OpenEndImage { get; set; }
        public string LinesImage { get; set; }
    }
}
