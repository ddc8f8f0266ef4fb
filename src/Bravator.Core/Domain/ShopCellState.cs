/*
 * Lists three shop cell states: available, cooling down and blocked.
 */
namespace Bravator.Core.Domain
{
    public enum ShopCellState
    {
        AVAILABLE,
        COOLDOWN,
        BLOCKED
    }
}
