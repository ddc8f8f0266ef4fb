/*
 * Gathers the title, description, image and tier shown for a weapon, taken from one of two weapon
 * models or from raw translation keys. The text is translated through LocalizationDataManager when
 * the object is constructed.
 */
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;

namespace SceneMain
{
    public class WeaponInfo
    {
        public string Title { get; }
        public string Description { get; }
        public string Image { get; }
        /// <summary>
        /// Only the BorealWeaponModel constructor sets Tier; the other two leave it at 0.
        /// </summary>
        public int Tier { get; }

        public WeaponInfo(WeaponModel weaponModel)
        {
            Image = weaponModel.Image;
            Title = LocalizationDataManager.Translate(weaponModel.TitleTranslation);
            string descriptionTranslation = LocalizationDataManager.Translate(weaponModel.DescriptionTranslation);
            // The model's tier is written into the text, while the Tier property stays 0. Example:
            // tier 3 and "Hits at tier <card_tier>" give "Hits at tier 3".
            Description = descriptionTranslation.Replace("<card_tier>", weaponModel.Tier.ToString());
        }

        public WeaponInfo(BorealWeaponModel borealWeaponModel)
        {
            Image = borealWeaponModel.Image;
            Title = LocalizationDataManager.Translate(borealWeaponModel.TitleTranslation);
            Description = LocalizationDataManager.Translate(borealWeaponModel.DescriptionTranslation);
            Tier = borealWeaponModel.Tier;
        }

        /// <summary>
        /// No model is given, so Tier stays 0 and the keys are translated exactly as passed in.
        /// </summary>
        public WeaponInfo(string titleTranslation, string descriptionTranslation, string image)
        {
            Title = LocalizationDataManager.Translate(titleTranslation);
            Description = LocalizationDataManager.Translate(descriptionTranslation);
            Image = image;
        }
    }
}
