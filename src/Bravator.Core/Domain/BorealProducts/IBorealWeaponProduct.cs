/*
 * Shop product that sells a weapon, shown by its image, title and description.
 */
namespace Bravator.Core.Domain.BorealProducts
{
    public interface IBorealWeaponProduct : IBorealProduct
    {
        string WeaponImage { get; }
        string WeaponTitle { get; }
        string WeaponDescription { get; }
    }
}
