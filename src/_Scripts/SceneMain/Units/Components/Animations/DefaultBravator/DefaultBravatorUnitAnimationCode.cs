/*
 * Animation codes for the default bravator, in Front and Back facings. Apart from plain death
 * there are separate deaths for acid, area, fire, light, blank and water, plus waiting to
 * resurrect.
 */
namespace SceneMain.Components.Animations.DefaultBravator
{
    public enum DefaultBravatorUnitAnimationCode
    {
        WalkFront = 0,
        WalkBack = 1,
        AttackFront = 2,
        AttackBack = 3,
        DeathFront = 4,
        DeathBack = 5,
        AcidDeathBack = 6,
        AcidDeathFront = 7,
        AoeDeathBack = 8,
        AoeDeathFront = 9,
        FireDeathBack = 10,
        FireDeathFront = 11,
        LightDeathBack = 12,
        LightDeathFront = 13,
        WaitingToResurrect = 14,
        BlankDeathBack = 15,
        BlankDeathFront = 16,
        WaterDeathBack = 17,
        WaterDeathFront = 18
    }
}
