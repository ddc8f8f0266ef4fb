/*
 * Act node state codes, numbered implicitly from zero.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum ActNodeState
    {
        Current,
        Completable,
        Complete,
        Locked,
        Available
    }
}
