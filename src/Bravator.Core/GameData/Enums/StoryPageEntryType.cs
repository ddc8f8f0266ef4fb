/*
 * Five story page entry layouts, valued zero to four in order.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum StoryPageEntryType
    {
        Image,
        Horizontal,
        HorizontalTransposed,
        Vertical,
        VerticalTransposed
    }
}
