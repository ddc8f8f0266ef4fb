namespace Bravator.Core.Domain
{
    public class TileSoil
    {
    }
}
