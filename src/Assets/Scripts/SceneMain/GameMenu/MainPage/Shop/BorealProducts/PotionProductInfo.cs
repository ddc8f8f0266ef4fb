/*
 * Shop info for a heal potion product: the potion's image and translated title, with the
 * translated BorealHealPotionDescription template filled with HealthToRestore. The base then
 * appends the price line; PotionInfo uses the same template.
 */
using Bravator.Core.Domain.BorealProducts;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.LocalizationData;

namespace SceneMain
{
    public class PotionProductInfo : BaseBorealProductInfo
    {
        public PotionProductInfo(
            IBorealHealPotionProduct potionProduct,
            IBorealShopProductCell<IBorealProduct> productCell) :
            base
            (
                potionProduct.BorealHealPotion.Image,
                LocalizationDataManager.Translate(potionProduct.BorealHealPotion.TitleTranslation),
                string.Format(
                    LocalizationDataManager.Translate("BorealHealPotionDescription"), 
                    potionProduct.BorealHealPotion.HealthToRestore),
                potionProduct.Price,
                productCell
            )
        {
        }
    }
}
