namespace Bravator.Core.Domain
{
    public class Village
    {
    }
}
