/*
 * Common display data for a shop product. Subclasses pass an image key, a translated title, a
 * description and a price. The base appends a localized price line to the description and exposes
 * the product cell unchanged.
 */
using Bravator.Core.Domain.BorealProducts;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.LocalizationData;
using SceneMain.ObjectInfos;

namespace SceneMain
{
    public abstract class BaseBorealProductInfo : IBorealProductInfo
    {
        public string Image { get; }
        public string Title { get; }
        public string Description { get; }
        public IBorealShopProductCell<IBorealProduct> ProductCell { get; }

        protected BaseBorealProductInfo(
            string image,
            string title,
            string itemDescription,
            int price,
            IBorealShopProductCell<IBorealProduct> productCell)
        {
            Image = image;
            Title = title;
            var priceText = $"{LocalizationDataManager.Translate("Price")}: {price}";
            // The item description comes first, then a CRLF break, then the price text.
            Description = $"{itemDescription} \r\n {priceText}";
            ProductCell = productCell;
        }
    }
}
