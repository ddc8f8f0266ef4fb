/*
 * Element codes; None is zero and is a separate value from Neutral.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum ElementCode
    {
        None,
        Neutral,
        Fire,
        Water,
        Earth,
        Wind,
        Darkness,
        Sacred,
        Fury,
        Aether,
        Earth3
    }
}
