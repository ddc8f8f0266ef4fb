namespace Bravator.Core.Domain
{
    public class CurrencyStorage
    {
    }
}
