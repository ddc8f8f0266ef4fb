/*
 * A transaction tied to no card; its outcome is whatever Redraw returns, and it never touches the
 * context.
 */
using Bravator.Core.Domain.Services;

namespace Bravator.Core.Domain.Transactions.Cards
{
    public class RedrawTransaction : ITransaction
    {
        public MissionCard MissionCard => null;

        public bool Process(TransactionService service, TransactionContext context)
        {
            return service.RedrawService.Redraw();
        }
    }
}
