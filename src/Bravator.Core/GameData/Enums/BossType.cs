/*
 * Boss type codes; NormalBoss is zero, the enum's default value.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum BossType
    {
        NormalBoss,
        Wave,
        Fail_If_Reaches_Target
    }
}
