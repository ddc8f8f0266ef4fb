/*
 * A game action: the card it plays and a Process step that reports success.
 */
using Bravator.Core.Domain.Services;

namespace Bravator.Core.Domain.Transactions
{
    public interface ITransaction
    {
        MissionCard MissionCard { get; }
        bool Process(TransactionService service, TransactionContext context);
    }
}
