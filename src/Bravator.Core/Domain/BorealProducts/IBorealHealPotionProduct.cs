/*
 * Shop product that sells a BorealHealPotion for its inherited price.
 */
namespace Bravator.Core.Domain.BorealProducts
{
    public interface IBorealHealPotionProduct : IBorealProduct
    {
        BorealHealPotion BorealHealPotion { get; }
    }
}
