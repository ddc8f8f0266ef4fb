/*
 * Processes a transaction with an optional context and returns a success flag.
 */
using Bravator.Core.Domain.Transactions;

namespace Bravator.Core.Domain.Services
{
    public interface ITransactionService
    {
        bool Process(ITransaction transaction, TransactionContext context = null);
    }
}
