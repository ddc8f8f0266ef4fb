namespace Bravator.Core.Domain.Services
{
    public interface ITransactionService
    {
    }
}
