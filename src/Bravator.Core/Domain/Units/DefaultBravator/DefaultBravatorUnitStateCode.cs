/*
 * State codes shared by bravator units, covering basic activity plus movement and ability effects
 * such as freezing, slowing and mirror images.
 */
namespace Bravator.Core.Domain.Units.DefaultBravator
{
    public enum DefaultBravatorUnitStateCode
    {
        Base,
        Regular,
        Idle,
        Following,
        Fighting,
        Escaping,
        Frozen,
        Slowed,
        MovementSpeedReduced,
        ReverseAndSpeedReduced,
        SelfIgnited,
        BerserkModeActivated,
        MirrorImage
    }
}
