/*
 * Card spawn object codes; Building is zero, the default value.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum CardSpawnObject
    {
        Building,
        Camp,
        Unit,
        Units,
        CampaignUnit
    }
}
