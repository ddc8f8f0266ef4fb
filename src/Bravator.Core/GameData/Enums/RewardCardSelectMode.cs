/*
 * Five reward card selection modes, valued zero to four in order.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum RewardCardSelectMode
    {
        SingleSelection,
        Selectable,
        SelectFrom,
        ConstantSelected,
        SingleBanning
    }
}
