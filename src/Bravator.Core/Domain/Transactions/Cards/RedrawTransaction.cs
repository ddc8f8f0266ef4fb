namespace Bravator.Core.Domain.Transactions.Cards
{
    public class RedrawTransaction
    {
    }
}
