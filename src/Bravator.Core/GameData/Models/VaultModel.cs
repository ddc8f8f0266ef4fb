/*
 * Data model for a vault building that extends BuildingModel with translation keys, header,
 * indicator and minimap image names, a code for its opening view and a byte-array colour.
 */
namespace Bravator.Core.GameData.Models
{
    public class VaultModel : BuildingModel, IVaultModel
    {
        public string WindowTitleTranslation { get; set; }
        public string QuestDescriptionTranslation { get; set; }
        public string UnlockDescriptionTranslation { get; set; }
        public string HeaderImage { get; set; }
        public string IndicatorIconName { get; set; }
        public string MiniMapIconName { get; set; }
        public string VaultOpenViewCode { get; set; }
        /// <summary>
        /// Colour stored as raw bytes.
        /// </summary>
        public byte[] ColorRgba32 { get; set; }
    }
}
