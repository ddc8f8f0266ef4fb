namespace Bravator.Core.Domain.Transactions
{
    public class TransactionContext
    {
    }
}
