/*
 * Translation keys as constants whose values equal their own names; for example, Continue is the
 * string "Continue".
 */
namespace Bravator.Core.LocalizationData
{
    public static class Translation
    {
        public const string Continue = nameof(Continue);
        public const string MissionCardSelectWindowHint = nameof(MissionCardSelectWindowHint);
    }
}
