/*
 * Marker interface for arguments passed to messenger consumers.
 */
namespace Bravator.Core.Domain.Messengers
{
    public interface IEventArgs
    {
    }
}
