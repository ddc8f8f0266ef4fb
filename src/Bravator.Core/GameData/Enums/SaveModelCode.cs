/*
 * Eighteen save model codes, valued zero to seventeen in declaration order, covering campaign,
 * fraction, production, tutorial and world entries.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum SaveModelCode
    {
        Campaign,
        Fraction,
        FractionCards,
        ArtifactCardsProgress,
        LocalPrefs,
        Production,
        ProductionDay,
        ProductionWeek,
        ProductionLoyaltyTemp,
        Tutorial,
        TutorialFrame,
        TutorialShort,
        TutorialVideo,
        World,
        WorldMap,
        WorldPlayer,
        WorldProgress,
        WorldState
    }
}
