/*
 * Clan data referenced by BravatorModel.BravatorClanCode; GameDataManager looks that code up in
 * BravatorClans.
 */
namespace Bravator.Core.GameData.Models
{
    public class BravatorClanModel
    {
        public string Code { get; set; }
        public string NameKey { get; set; }
        public string DescriptionTranslation { get; set; }
        public string IconImage { get; set; }
        public string SelectedImage { get; set; }
        public string MiniMapImage { get; set; }
    }
}
