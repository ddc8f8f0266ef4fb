namespace Bravator.Core.Domain
{
    public interface IGoldGeneratorWithLocation
    {
    }
}
