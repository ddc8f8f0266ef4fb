/*
 * Empty marker interface; the consumer interfaces shown here all derive from it.
 */
namespace Bravator.Core.Domain.Messengers
{
    public interface IConsumer
    {
    }
}
