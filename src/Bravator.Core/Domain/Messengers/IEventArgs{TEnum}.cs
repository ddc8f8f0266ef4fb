/*
 * Event arguments that carry the code BaseMessenger uses to select consumers.
 */
namespace Bravator.Core.Domain.Messengers
{
    public interface IEventArgs<TEnum> : IEventArgs
    {
        TEnum EventCode { get; }
    }
}
