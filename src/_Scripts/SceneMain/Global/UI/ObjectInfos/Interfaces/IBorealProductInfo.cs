/*
 * Display data for one boreal shop product: image name, title, description and the shop cell that
 * holds the product.
 */
using Bravator.Core.Domain.BorealProducts;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.ObjectInfos
{
    public interface IBorealProductInfo
    {
        string Image { get; }
        string Title { get; }
        string Description { get; }
        IBorealShopProductCell<IBorealProduct> ProductCell { get; }
    }
}
