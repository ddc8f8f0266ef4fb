/*
 * Animation set identifiers. Names that begin with a digit take a leading underscore, because C#
 * identifiers cannot start with one. Values count up from zero.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum AnimationSet
    {
        _2Direction,
        _4Direction,
        _5Direction,
        _6Direction,
        _6DirectionInverted,
        _8Direction,
        _8DirectionAttack,
        _8DirectionIdle,
        _8DirectionMove,
        _8MeleeDirection,
        _8MeleeDirectionIdle,
        DefaultWarrior,
        DefaultBravator,
        BravatorGiga,
        Demolisher,
        Medevac,
        Monster1,
        Refugee,
        Refugee2,
        TrojanBravator,
        BorealRmUnit,
        BorealRmUnitHealer
    }
}
