namespace Bravator.Core.Domain
{
    public class BravatorPortal
    {
    }
}
