/*
 * Callback receiving the previous use count, which may be null.
 */
namespace Bravator.Core.Domain
{
    public delegate void UseCountChangedEventHandler(int? oldUseCount);
}
