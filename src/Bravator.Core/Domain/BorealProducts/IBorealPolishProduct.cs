/*
 * Shop product that sells a Perk for its inherited price.
 */
namespace Bravator.Core.Domain.BorealProducts
{
    public interface IBorealPolishProduct : IBorealProduct
    {
        Perk Perk { get; }
    }
}
