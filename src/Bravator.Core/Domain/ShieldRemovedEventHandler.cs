/*
 * Declares a parameterless delegate type for shield-removed notifications.
 */
namespace Bravator.Core.Domain
{
    public delegate void ShieldRemovedEventHandler();
}
