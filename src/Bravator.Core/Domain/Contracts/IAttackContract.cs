namespace Bravator.Core.Domain.Contracts
{
    public interface IAttackContract
    {
    }
}
