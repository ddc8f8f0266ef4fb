namespace Bravator.Core.Domain.Environments
{
    public interface IAntiDecorationObserver
    {
    }
}
