/*
 * Four state sets, valued zero to three in declaration order.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum StateSet
    {
        Bravator,
        DefaultWarriorUnit,
        GigaBravator,
        BerserkGigaBravator
    }
}
