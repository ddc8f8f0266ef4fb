namespace Bravator.Core.Domain.Contracts
{
    public interface IContract
    {
    }
}
