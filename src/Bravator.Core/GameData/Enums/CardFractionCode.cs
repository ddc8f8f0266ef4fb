/*
 * Card fraction codes; None is zero, the enum's default value.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum CardFractionCode
    {
        None,
        Neutral,
        Artifact,
        AnotherFaction,
        Heroic,
        Forest,
        Aqueous,
        Arcane
    }
}
