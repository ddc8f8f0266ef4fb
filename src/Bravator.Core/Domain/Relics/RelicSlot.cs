namespace Bravator.Core.Domain.Relics
{
    public enum RelicSlot
    {
    }
}
