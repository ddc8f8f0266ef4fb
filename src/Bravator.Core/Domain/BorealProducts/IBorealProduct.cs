/*
 * Common contract for shop products, each exposing an integer price.
 */
namespace Bravator.Core.Domain.BorealProducts
{
    public interface IBorealProduct
    {
        int Price { get; }
    }
}
