/*
 * Declares a parameterless callback signature for price change notifications.
 */
namespace Bravator.Core.Domain
{
    public delegate void PriceChangedEventHandler();
}
