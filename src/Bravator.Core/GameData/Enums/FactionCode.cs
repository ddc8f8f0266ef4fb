/*
 * Faction codes; Medieval is zero, the enum's default value.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum FactionCode
    {
        Medieval,
        Arabian,
        Slav,
        Asian
    }
}
