/*
 * ConsumerCollection.Send skips a consumer while its IsDisposing is true.
 */
namespace Bravator.Core.Domain.Messengers
{
    public interface IDisposableConsumer : IConsumer
    {
        bool IsDisposing { get; }
    }
}
