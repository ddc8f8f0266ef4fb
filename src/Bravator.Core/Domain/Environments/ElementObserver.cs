namespace Bravator.Core.Domain.Environments
{
    public class ElementObserver
    {
    }
}
