namespace Bravator.Core.Domain.Environments
{
    public class StatusObserver
    {
    }
}
