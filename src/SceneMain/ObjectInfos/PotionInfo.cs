/*
 * Display data for a potion slot, covering both the empty and the filled case.
 */
using Bravator.Core.Domain;
using Bravator.Core.LocalizationData;

namespace SceneMain
{
    public class PotionInfo
    {
        public string Image { get; }
        public string Title { get; }
        public string Description { get; }
        
        public PotionInfo(BorealHealPotion borealUnitPotion)
        {
            // A null potion means an empty slot: a fixed empty image and a translated placeholder
            // description are set, and Title stays null.
            if (borealUnitPotion == null)
            {
                Image = "boreal_product_icons/boreal_product_potion_empty";
                Description = LocalizationDataManager.Translate("BorealPotionEmptyDescription");
                
                return;
            }

            Image = borealUnitPotion.Image;
            Title = LocalizationDataManager.Translate(borealUnitPotion.TitleTranslation);
            var descriptionTranslation = LocalizationDataManager.Translate("BorealHealPotionDescription");
            // Same template as PotionProductInfo, filled with the potion's restore amount.
            Description = string.Format(descriptionTranslation, borealUnitPotion.HealthToRestore);
        }
    }
}
