namespace Bravator.Core.Domain
{
    public class TreasureBuilding
    {
    }
}
