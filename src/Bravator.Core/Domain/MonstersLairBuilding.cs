namespace Bravator.Core.Domain
{
    public class MonstersLairBuilding
    {
    }
}
