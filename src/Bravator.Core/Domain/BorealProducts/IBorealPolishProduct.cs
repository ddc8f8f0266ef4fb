namespace Bravator.Core.Domain.BorealProducts
{
    public interface IBorealPolishProduct
    {
    }
}
