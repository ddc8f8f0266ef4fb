/*
 * Image set for one card form preset, holding top, bottom, outline and type-icon sprites plus a
 * flag that darkens the background.
 */
namespace Bravator.Core.GameData.Models
{
    public class CardFormModel
    {
        public string Code { get; set; }
        public string TopImage { get; set; }
        public string BottomImage { get; set; }
        public string BottomImageBackgroundIcon { get; set; }
        public string OutlineImage { get; set; }
        public string TypeIcon { get; set; }
        public bool DarkeningBackGround { get; set; }
    }
}
