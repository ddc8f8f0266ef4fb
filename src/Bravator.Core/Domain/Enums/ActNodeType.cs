/*
 * Names the kinds of node an act can contain.
 */
namespace Bravator.Core.Domain.Enums
{
    public enum ActNodeType
    {
        Battle,
        Shop,
        Reward,
        Upgrade,
        Enchant,
        Unlockable
    }
}
