namespace Bravator.Core.Domain.Relics
{
    public class RelicBuilding
    {
    }
}
