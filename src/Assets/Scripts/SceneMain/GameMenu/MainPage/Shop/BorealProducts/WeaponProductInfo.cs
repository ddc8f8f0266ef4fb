/*
 * Shop info for a weapon product: title and description both come from translating the product's
 * own keys, and the base class adds the price line.
 */
using Bravator.Core.Domain.BorealProducts;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.LocalizationData;

namespace SceneMain
{
    public class WeaponProductInfo : BaseBorealProductInfo
    {
        public WeaponProductInfo(
            IBorealWeaponProduct weaponProduct,
            IBorealShopProductCell<IBorealProduct> productCell) : 
            base(
                weaponProduct.WeaponImage, 
                LocalizationDataManager.Translate(weaponProduct.WeaponTitle), 
                LocalizationDataManager.Translate(weaponProduct.WeaponDescription),
                weaponProduct.Price, 
                productCell
            )
        {
        }
    }
}
