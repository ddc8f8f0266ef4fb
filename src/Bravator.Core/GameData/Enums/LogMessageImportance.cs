/*
 * Three importance levels, valued zero to two from low to high.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum LogMessageImportance
    {
        LowImportance,
        MediumImportance,
        HighImportance
    }
}
