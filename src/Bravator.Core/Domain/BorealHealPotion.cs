namespace Bravator.Core.Domain
{
    public class BorealHealPotion
    {
    }
}
