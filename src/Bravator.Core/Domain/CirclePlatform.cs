namespace Bravator.Core.Domain
{
    public class CirclePlatform
    {
    }
}
