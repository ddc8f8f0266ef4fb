/*
 * Shop info for a polish product, built from its perk: the perk's image, its translated title and
 * the description formatted by PerkViewHelper. The product price is passed to the base, which adds
 * the price line.
 */
using Bravator.Core.Domain.BorealProducts;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.LocalizationData;
using SceneMain.Helpers;

namespace SceneMain
{
    public class PolishProductInfo : BaseBorealProductInfo
    {
        public PolishProductInfo(
            IBorealPolishProduct borealUnitPolishProduct,
            IBorealShopProductCell<IBorealProduct> productCell) :
            base
            (
                borealUnitPolishProduct.Perk.Image,
                LocalizationDataManager.Translate(borealUnitPolishProduct.Perk.TitleTranslation),
                PerkViewHelper.GetPerkFormattedDescription(borealUnitPolishProduct.Perk),
                borealUnitPolishProduct.Price,
                productCell
            )
        {
        }
    }
}
